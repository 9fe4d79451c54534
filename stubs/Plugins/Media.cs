// Stand-in for Xam.Plugin.Media (not served here). The phone's album is the folder
// $HOME/Pictures: picking offers its files in an action sheet. The camera saves a new blank
// picture at $HOME/Pictures/<Directory>/<Name>.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// The plugin's PhotoSize has further members such as Large and Full; this stub has only these
    /// two.
    /// </summary>
    public enum PhotoSize
    {
        Small,
        Medium
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        static string Album => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Pictures");

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var folder = Path.Combine(Album, options.Directory ?? "");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name);
            File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult(new MediaFile(path));
        }

        /// <summary>
        /// The options, and the PhotoSize in them, are ignored here, whereas the plugin scales a
        /// picked photo down to Small or Medium.
        /// </summary>
        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var names = Directory.Exists(Album) ? Directory.GetFiles(Album).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
            var chosen = await Application.Current.MainPage.DisplayActionSheet("Album", "Cancel", null, names);
            return names.Contains(chosen) ? new MediaFile(Path.Combine(Album, chosen)) : null;
        }
    }
}

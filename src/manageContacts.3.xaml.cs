using Rg.Plugins.Popup.Services;
using XLabs.Forms.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class manageContacts : ContentPage

    {
        /// <summary>
        /// Static fields are shared app-wide and outlive any one page instance; each starts empty
        /// until something assigns it.
        /// </summary>
        public static string strPath = string.Empty;
        public static string strPhotoName = string.Empty;
        public static string strName = string.Empty;
        public static string strNumber = string.Empty;

    }
}

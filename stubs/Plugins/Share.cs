// Stand-in for Plugin.Share (not served here): sharing prints what is shared.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static ShareImplementation Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation
    {
        /// <summary>
        /// Shows no share sheet, unlike the plugin, and always gives true.
        /// </summary>
        public Task<bool> Share(ShareMessage message)
        {
            Console.WriteLine("share: " + message.Title + ": " + message.Text);
            return Task.FromResult(true);
        }
    }
}

/*
 * Static helpers that resolve the platform IMessage service on each call and show a short or long
 * alert with the given text.
 */
using Xamarin.Forms;

namespace newDiary.Model
{
    public static class ShowToastMessage
    {
        public static void ShowMessage(string message)
        {
            var toast = DependencyService.Get<IMessage>();
            toast.ShortAlert(message);
        }

        public static void ShowLongMessage(string message)
        {
            var toast = DependencyService.Get<IMessage>();
            toast.LongAlert(message);
        }
    }
}

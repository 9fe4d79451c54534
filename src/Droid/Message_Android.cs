/*
 * Android implementation of IMessage, registered with the Forms DependencyService, that shows each
 * message as a toast on the application context, long or short.
 */
using Android.App;
using Android.Widget;
using newDiary.Model;

[assembly: Xamarin.Forms.Dependency(typeof(newDiary.Droid.Message_Android))]
namespace newDiary.Droid
{
    public class Message_Android : IMessage
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }
    }
}

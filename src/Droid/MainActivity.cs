/*
 * Android launcher activity, fixed to portrait, that starts Xamarin.Forms and loads the shared
 * App.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;

namespace newDiary.Droid
{
    [Activity(Label = "newDiary", Icon = "@drawable/icon", Theme = "@style/MyTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms.Init has to run before App is created, because App builds Forms pages.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}

/*
 * Shows a splash page that swaps the app's main page for a registration page after a three-second
 * countdown, or at once when tapped; the timer stops itself once the swap happens either way.
 */
using System;
using Xamarin.Forms;

namespace newDiary
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Decremented once per tick, so it reaches zero on the third tick.
        /// </summary>
        int intSeconds = 3;
        public MainPage()
        {
            InitializeComponent();
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                intSeconds--;
                // Start has already opened sign-up: stop and leave that page as it is.
                if (Application.Current.MainPage != this)
                    return false;
                if (intSeconds == 0)
                {
                    Application.Current.MainPage = new RegistrationPage();
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// After this swap, the next timer tick sees this page is no longer the main page and
        /// stops.
        /// </summary>
        private void On_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage = new RegistrationPage();
        }
    }
}

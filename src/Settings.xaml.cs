/*
 * A settings page with two tap handlers, each pushing a new MyProfile page onto the navigation
 * stack with its own string argument.
 */
using Rg.Plugins.Popup.Services;
using SQLite.Net;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            // Loads the compiled XAML layout, which wires the tap handlers to this page.
            InitializeComponent();
        }
        protected async void OnTappedEditProfile(object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new MyProfile("P"));
        }
        protected async void OnTappedChangedPassword(object sender, System.EventArgs e)
        {
            // Opens the same page type as above, but with "CP" instead of "P".
            await this.Navigation.PushAsync(new MyProfile("CP"));
        }

    }
}

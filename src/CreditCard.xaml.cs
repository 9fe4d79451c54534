/*
 * Shows a searchable list of credit card records and routes the user to add, edit or delete them.
 * The constructor wraps the XAML list layout in an absolute layout with a floating plus button,
 * which opens ManagedCreditCard with null; tapping a row opens the same page with that card.
 * Search text changes, the search button, the first appearance and a confirmed delete all reload
 * the list through showCreditCarddetails, which queues the data query on the main thread. The
 * static first flag limits the load in OnAppearing to the first appearance after construction.
 */
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

using newDiary.Model;
using Plugin.Media;
using Plugin.Share;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditCard : ContentPage
    {
        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// Shared by all instances. The constructor sets it and the first OnAppearing clears it, so
        /// later appearances, such as returning from ManagedCreditCard, don't reload the list here.
        /// </summary>
        public static bool first;
        public CreditCard()
        {
            InitializeComponent();
            first = true;
            lstCreditCardView.ItemSelected += edit_itemselected;

            fab = new FloatingActionButtonView
            {
                ImageName = "Plus.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = async (sender, args) =>
                {
                    await Navigation.PushAsync(new ManagedCreditCard(null));
                }
            };

            AbsoluteLayout mainlayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Proportional flags with bounds (0,0,1,1) make the XAML stack fill the whole layout;
            // the button is added after it, so it draws on top.
            AbsoluteLayout.SetLayoutFlags(stackCreditLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stackCreditLayout, new Rectangle(0, 0, 1, 1));
            mainlayout.Children.Add(stackCreditLayout);

            // Position-proportional bounds of (1,1) pin the auto-sized button to the bottom-right
            // corner.
            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            mainlayout.Children.Add(fab);

            Content = mainlayout;
        }

        async void edit_itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with null, which this check
            // ignores; clearing it also lets the same row be tapped again.
            if (e.SelectedItem == null)
                return;
            newDiary.Model.CreditCard card = (e.SelectedItem as newDiary.Model.CreditCard);
            lstCreditCardView.SelectedItem = null;
            await Navigation.PushAsync(new ManagedCreditCard(card));
        }
        private void OnsearchCreditCardBar_TextChanged(object sender, TextChangedEventArgs args)
        {
            showCreditCarddetails(searchCreditCardBar.Text.Trim());
        }
        private void OnsearchCreditCardBar_ButtonPressed(object sender, EventArgs args)
        {
            showCreditCarddetails(searchCreditCardBar.Text.Trim());
        }
        public void showCreditCarddetails(string strCardName)
        {
            lstCreditCardView.IsRefreshing = true;
            refreshData(strCardName);
            lstCreditCardView.IsRefreshing = false;
        }
        private async void refreshData(string strCardName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                lstCreditCardView.BeginRefresh();
                // Search text that is empty after trimming loads every card; any other text goes
                // to the letter-based query.
                if (!String.IsNullOrEmpty(strCardName))
                {
                    List<newDiary.Model.CreditCard> list = App.DACreditCardUtil.GetCreditCardDetailsByLetter(strCardName);
                    lstCreditCardView.ItemsSource = list;
                }
                else
                {
                    List<newDiary.Model.CreditCard> list = App.DACreditCardUtil.GetAllCreditCardDetails();
                    lstCreditCardView.ItemsSource = list;
                }
                lstCreditCardView.EndRefresh();
            });
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (first)
                showCreditCarddetails(searchCreditCardBar.Text.Trim());
            first = false;
        }


        public async void delete_Clicked(object sender, EventArgs e)
        {
            bool confirm;
            var item = (Button)sender;
            List<newDiary.Model.CreditCard> creditCards = App.DACreditCardUtil.GetAllCreditCardDetails();
            // CommandParameter carries the card ID as text, so "7" matches the card whose ID is 7
            // in the full card list.
            var listitem = creditCards.Where(itm => itm.ID == int.Parse(item.CommandParameter.ToString())).FirstOrDefault();
            var titleName = listitem.CardName.ToString();
            confirm = await DisplayAlert("Confirm", "Are you sure to delete '" + titleName + "'?", "Yes", "No");
            if (confirm)
            {
                App.DACreditCardUtil.DeleteCreditCardItem(listitem);
                // Reloading with the current search text keeps the filter applied after the
                // deletion.
                showCreditCarddetails(searchCreditCardBar.Text.Trim());
                ShowToastMessage.ShowMessage("'" + titleName + "' deleted successfully");
            }
        }
    }
}

/*
 * Shows bank accounts in a searchable list, with a floating plus button over it that opens
 * manageBankAccount with no account, while tapping a row opens it with that account. Search
 * events, first appearance and deletion all reload through showBankAccountdetails, which runs the
 * query on the main thread. The static bankfirst flag limits the automatic reload to the first
 * appearance after the page is built.
 */
using newDiary.Model;

using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankAccount : ContentPage
    {
        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// Static, so every instance of the page shares it; when true, the next OnAppearing reloads
        /// the list.
        /// </summary>
        public static bool bankfirst;
        public BankAccount()
        {
            InitializeComponent();
            bankfirst = true;
            lstBankAccountView.ItemSelected += edit_itemselected;

            fab = new FloatingActionButtonView
            {
                ImageName = "Plus.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = async (sender, args) => await Navigation.PushAsync(new manageBankAccount(null))
            };

            var abs = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The layout from XAML is moved into an AbsoluteLayout that fills the page, so the
            // button can sit on top of it.
            AbsoluteLayout.SetLayoutFlags(stackBankAccountLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stackBankAccountLayout, new Rectangle(0, 0, 1, 1));
            abs.Children.Add(stackBankAccountLayout);

            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            // Proportional position (1,1) with auto size puts the button in the bottom-right
            // corner.
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            abs.Children.Add(fab);

            Content = abs;

        }

        private async void edit_itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with null, and this
            // return stops that second call from navigating.
            if (e.SelectedItem == null)
            {
                return;
            }
            Model.BankAccount item = e.SelectedItem as Model.BankAccount;

            // Clearing the selection lets the same row be tapped again later.
            lstBankAccountView.SelectedItem = null;
            await Navigation.PushAsync(new manageBankAccount(item));
        }

        private void OnsearchBankAccountBar_TextChanged(object sender, TextChangedEventArgs args)
        {
            showBankAccountdetails(searchBankAccountBar.Text.Trim());
        }

        private void OnsearchBankAccountBar_ButtonPressed(object sender, EventArgs args)
        {
            showBankAccountdetails(searchBankAccountBar.Text.Trim());
        }

        public void showBankAccountdetails(string strBankName)
        {
            lstBankAccountView.IsRefreshing = true;

            refreshData(strBankName);

            // This runs as soon as refreshData has queued its work, which may be before the list
            // is actually reloaded.
            lstBankAccountView.IsRefreshing = false;
        }

        private void refreshData(string strBankName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                lstBankAccountView.BeginRefresh();

                // Callers pass trimmed text, so empty or blank search text loads every account and
                // any other text is filtered.
                if (!string.IsNullOrEmpty(strBankName))
                {
                    List<Model.BankAccount> bankAccount = App.DABankAccountUtil.GetBankAccountDetailsByLetter(strBankName);
                    lstBankAccountView.ItemsSource = bankAccount;
                }
                else
                {
                    List<Model.BankAccount> bankAccount = App.DABankAccountUtil.GetAllBankAccountDetails();
                    lstBankAccountView.ItemsSource = bankAccount;
                }

                lstBankAccountView.EndRefresh();
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (bankfirst)
            {
                showBankAccountdetails(searchBankAccountBar.Text.Trim());
            }
            
            // After the first appearance, coming back to the page does not reload the list.
            bankfirst = false;
        }

        public async void delete_Clicked(object sender, EventArgs e)
        {
            Button item = (Button)sender;
            var bankaccountlist = App.DABankAccountUtil.GetAllBankAccountDetails();
            // The button's CommandParameter holds the account ID as text, so "7" selects the
            // account whose ID is 7 from a fresh load of all accounts.
            Model.BankAccount listitem = bankaccountlist.Where(itm => itm.ID == int.Parse(item.CommandParameter.ToString())).FirstOrDefault();
            string titleName = (listitem.BankName).ToString();

            if (await DisplayAlert("Confirm", "Are you sure to delete '" + titleName + "'?", "Yes","No"))
            {
                App.DABankAccountUtil.DeleteBankAccountItem(listitem);
                // Reloads with the current search text, so the list keeps its filter after the
                // delete.
                showBankAccountdetails(searchBankAccountBar.Text.Trim());
                ShowToastMessage.ShowMessage("'" + titleName + "' deleted successfully");
            }
        }
    }
}

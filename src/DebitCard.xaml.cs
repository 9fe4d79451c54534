/*
 * Shows a searchable, grouped list of debit cards with a floating add button, and opens
 * ManagedDebitCard with the tapped card to edit it or with null from the button. Search events,
 * the first appearance and deletion all call showDebitCarddetails, which reloads the list from
 * App.DADebitCardUtil on the main thread. The static debitfirst flag limits automatic loading to
 * the first appearance after construction.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DebitCard : ContentPage
	{
        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// The constructor sets this and the first OnAppearing clears it, so coming back from
        /// ManagedDebitCard reloads only if something sets it to true again.
        /// </summary>
        public static bool debitfirst;

        public DebitCard()
        {
            InitializeComponent();
            debitfirst = true;
            lstDebitCardView.ItemSelected += edit_itemselected;
            
            fab = new FloatingActionButtonView
            {
                ImageName = "Plus.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = async (sender, args) =>
               {
                   await Navigation.PushAsync(new ManagedDebitCard(null));
               },
            };
            var abslt = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // The XAML stack is moved into an absolute layout and stretched over the whole area,
            // so the button can float above it.
            AbsoluteLayout.SetLayoutFlags(stackDebitLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stackDebitLayout,new Rectangle(0, 0, 1, 1));
            abslt.Children.Add(stackDebitLayout);

            AbsoluteLayout.SetLayoutFlags(fab,
                                          AbsoluteLayoutFlags.XProportional |
                                          AbsoluteLayoutFlags.YProportional);
            // With proportional X and Y of 1, the auto-sized button sits in the bottom-right
            // corner.
            AbsoluteLayout.SetLayoutBounds(fab,
                                           new Rectangle(1, 1,
                                                         AbsoluteLayout.AutoSize,
                                                         AbsoluteLayout.AutoSize));
            abslt.Children.Add(fab);

            Content = abslt;
        }

        async void edit_itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            var detail = e.SelectedItem as Model.DebitCard;
            // Clearing the selection lets the same card be tapped again; it also raises this
            // handler with null, which the check above ignores.
            lstDebitCardView.SelectedItem = null;
           await Navigation.PushAsync(new ManagedDebitCard(detail));
        }

        void OnsearchDebitCardBar_TextChanged(object sender, TextChangedEventArgs args)
        {
            showDebitCarddetails(searchDebitCardBar.Text.Trim());
        }

        void OnsearchDebitCardBar_ButtonPressed(object sender, EventArgs args)
        {
            showDebitCarddetails(searchDebitCardBar.Text.Trim());
        }

        public void showDebitCarddetails(string strCardName)
        {
            // The reload is only queued to the main thread, so IsRefreshing is reset at once, and
            // BeginRefresh and EndRefresh around the actual reload drive the refresh indicator.
            lstDebitCardView.IsRefreshing = true;
            refreshData(strCardName);
            lstDebitCardView.IsRefreshing = false;
        }

        private void refreshData(string strCardName)
        {
            Device.BeginInvokeOnMainThread
               (() =>
            {
                lstDebitCardView.BeginRefresh();
                // Non-empty search text loads the filtered groups; empty text, such as after
                // trimming "   ", loads every card.
                if (!string.IsNullOrEmpty(strCardName))
                {
                    var groupedItem = App.DADebitCardUtil.GetDebitCardDetailsByLetter(strCardName);
                    lstDebitCardView.ItemsSource = groupedItem;
                }
                else
                {
                    var groupedItem = App.DADebitCardUtil.GetAllDebitCardDetails();
                    lstDebitCardView.ItemsSource = groupedItem;
                }
                lstDebitCardView.EndRefresh();
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (debitfirst)
            {
                showDebitCarddetails(searchDebitCardBar.Text.Trim());
            }
            debitfirst = false;
        }


        public async void delete_Clicked(object sender, EventArgs e)
        {
            var item = (Button)sender;
            var DebitCarddetail = App.DADebitCardUtil.GetAllDebitCardDetails();
            // CommandParameter holds the card ID as text, which is parsed to match a card from the
            // full list.
            var listitem = DebitCarddetail.Where(itm => itm.ID == Int32.Parse(item.CommandParameter.ToString())).FirstOrDefault();
            var titleName = listitem.CardName;
            // Only a "Yes" deletes the card, reloads the list with the current search text and
            // shows a toast.
            if (await DisplayAlert("Confirm", "Are you sure to delete '" + titleName + "'?", "Yes", "No"))
            {
                App.DADebitCardUtil.DeleteDebitCardItem(listitem);
                showDebitCarddetails(searchDebitCardBar.Text.Trim());
                Model.ShowToastMessage.ShowMessage("'" + titleName + "' deleted successfully");
            }
        }
    }
}

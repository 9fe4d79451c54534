/*
 * Shows the contact list, grouped by the uppercased first letter of each name and filtered by the
 * search bar text, with a floating add button over it at the bottom right. Picking a row or
 * tapping a name label opens an action sheet to call the mobile number, open manageContacts for
 * that contact, or confirm and delete it. getContactData rebuilds the grouped list from
 * App.DAContactUtil and replaces BindingContext. It runs on appearing, on disappearing, on each
 * search change and after each delete. Tapping a photo opens it in a ViewPhoto popup unless it is
 * the default icon.
 */
using Plugin.Messaging;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using newDiary.Model;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contacts : ContentPage
    {
        /// <summary>
        /// Add button: it opens manageContacts with null, that is, with no existing contact to
        /// edit.
        /// </summary>
        readonly FloatingActionButtonView fab;
        public double deviceHeight, deviceWidth;

        /// <summary>
        /// Set to true every time a Contacts page is built.
        /// </summary>
        public static bool contactfirst;
        public Contacts()
        {
            InitializeComponent();
            contactfirst = true;
            lstContacts.ItemSelected += edit_itemselected;
            
            fab = new FloatingActionButtonView
            {
                ImageName = "Plus.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = async (object sender, EventArgs args) =>
                {
                    await Navigation.PushAsync(new manageContacts(null));
                }
            };

            // The XAML layout is moved into an absolute layout so the button can float over the
            // list instead of taking a place in the stack.
            AbsoluteLayout absoluteLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand};
            AbsoluteLayout.SetLayoutFlags(stackContactLayout, AbsoluteLayoutFlags.All);
            // Proportional bounds (0,0,1,1) make the list fill the whole page.
            AbsoluteLayout.SetLayoutBounds(stackContactLayout, new Rectangle(0,0,1,1));
            absoluteLayout.Children.Add(stackContactLayout);

            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            // Proportional position (1,1) pins the button to the bottom right corner, sized by its
            // own measure; it is added after the list so it is drawn on top.
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            absoluteLayout.Children.Add(fab);

            // Replaces the page content the XAML set up with the new absolute layout.
            Content = absoluteLayout;

        }

        async void edit_itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with a null item, and this
            // return ends that second call.
            if (e.SelectedItem == null) return;
            Contact contact = e.SelectedItem as Contact;
            // Clearing the selection lets the same row be tapped again.
            lstContacts.SelectedItem = null;

            // The call option includes the name, for example "Call Ann", so the check below must
            // build the same text. Cancel matches no branch, so nothing happens.
            string actionContact = await DisplayActionSheet("Select", "Cancel", null, "Call " + contact.Name + "" ,"View Contact","Delete Contact");

            if (actionContact == ("Call " + contact.Name + ""))
            {
                var phoneCallTask = CrossMessaging.Current.PhoneDialer;
                // Dials only when the device reports that it can make calls.
                if (phoneCallTask.CanMakePhoneCall)
                    phoneCallTask.MakePhoneCall(("" + contact.PhoneNumberMobile), null);
            }
            else if (actionContact == "View Contact")
            {
                    await Navigation.PushAsync(new manageContacts(contact));
            }
            else if (actionContact == "Delete Contact")
            {
                bool response =  await DisplayAlert("Confirm", "Are you sure to delete '" + contact.Name + "'?", "Yes", "No");
                if (response == true)
                {
                    App.DAContactUtil.DeleteContactItem(contact);
                    // Reloads with the current search text so the deleted row goes away and the
                    // filter stays.
                    getContactData(searchContactBar.Text.Trim());
                    ShowToastMessage.ShowMessage("'" + contact.Name + "' deleted successfully");
                }
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Reloading here makes adds or edits made in manageContacts show when the user comes
            // back.
            getContactData(searchContactBar.Text.Trim());
        }
        void Contacts_Disappearing(object sender, EventArgs e)
        {
            getContactData(searchContactBar.Text.Trim());
            return;
        }

        /// <summary>
        /// Example: "bob", "Ann" and "Ben" are sorted by name and grouped under "A" (Ann) and "B"
        /// (Ben, bob). Uppercasing the key puts names in either case under one letter. Groups keep
        /// the order of the sorted names.
        /// </summary>
        protected void getContactData(string strContact)
        {
            var contacts = App.DAContactUtil.GetContactDetailsByLetter(strContact.Trim());

            var groupedContacts = (from e in (contacts).OrderBy(e => e.Name)
                                   group e by e.Name[0].ToString().ToUpper()
                                        into g
                                   select new ObservableGroupCollection<string, Contact>(g)).ToList();

            // A new collection is bound each time instead of changing the old one, so the list
            // redraws fully.
            BindingContext =
                new ObservableCollection<ObservableGroupCollection<string, Contact>>(groupedContacts);
        }

        protected async void OnContactTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var viewSelected = (Label)sender;
            string strName = viewSelected.Text;

            var allContacts = App.DAContactUtil.GetAllContactDetails();
            // The contact is found by matching the label text against names. With duplicate names
            // the first match wins.
            Contact contactlistitem = allContacts.Where(itm => itm.Name == strName.Trim()).FirstOrDefault();

            // Unlike the row action sheet, the call option here is a fixed "Make Call".
            string actionContact = await DisplayActionSheet("Select", "Cancel", null, "Make Call",  "View Contact", "Delete Contact");

            if (actionContact == "Make Call")
            {
                var phoneCallTask = CrossMessaging.Current.PhoneDialer;
                if (phoneCallTask.CanMakePhoneCall)
                    phoneCallTask.MakePhoneCall(("" + contactlistitem.PhoneNumberMobile), null);
            }
             else if (actionContact == "View Contact")
            {
                await Navigation.PushAsync(new manageContacts(contactlistitem));
            }
            else if (actionContact == "Delete Contact")
            {
                bool response = await DisplayAlert("Confirm", "Are you sure to delete '" + contactlistitem.Name + "'?", "Yes", "No");
                if (response == true)
                {
                    App.DAContactUtil.DeleteContactItem(contactlistitem);
                    getContactData(searchContactBar.Text.Trim());
                    ShowToastMessage.ShowMessage("'" + contactlistitem.Name + "' deleted successfully");
                }
            }
        }
        protected async void OnTapContactPhotoTapped(object sender, EventArgs args)
        {
            var viewSelected = (Xamarin.Forms.Image)sender;
            string imageFilePath = string.Empty;
            // A file path can only be read from a file-based image source.
            if (viewSelected.Source is FileImageSource)
            {
                FileImageSource fileImageSource = (FileImageSource)viewSelected.Source;
                imageFilePath = fileImageSource.File;
            }

            // The placeholder icon is skipped so only real contact photos open in the popup.
            if (imageFilePath.ToString().Trim() != "contactIcon.jpg")
            {
                await Navigation.PushPopupAsync(new ViewPhoto(imageFilePath));
            }
        }
        async void onContactDelete(object sender, EventArgs e)
        {
            Button item = (Button)sender;
            var allContacts = App.DAContactUtil.GetAllContactDetails();
            // The button's CommandParameter holds the contact ID as text, for example "12", which
            // is parsed and compared with each ID.
            Contact listitem = allContacts.Where(itm => itm.ID == int.Parse(item.CommandParameter.ToString())).FirstOrDefault();
            string titleName = listitem.Name;

            bool decision = await DisplayAlert("Confirm", "Are you sure to delete '" + titleName + "'?", "Yes", "No");
            if (decision == true)
            {
                App.DAContactUtil.DeleteContactItem(listitem);
                getContactData(searchContactBar.Text.Trim());
                ShowToastMessage.ShowMessage("'" + titleName + "' deleted successfully");
            }
        }

        /// <summary>
        /// Filters on every keystroke, and the search button below does the same.
        /// </summary>
        void OnsearchContactBar_TextChanged(object sender, TextChangedEventArgs args)
        {
            getContactData(searchContactBar.Text.Trim());
        }

        void OnsearchContactBar_ButtonPressed(object sender, EventArgs args)
        {
            getContactData(searchContactBar.Text.Trim());
        }
    }
}

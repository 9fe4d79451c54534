/*
 * Shows the diary's notes in a list filtered by the search bar text, with a floating add button
 * layered over the page's XAML stack layout. Picking a row opens manageNote with that note, and
 * the button opens it with null. Delete finds the note by the ID in the button's CommandParameter,
 * asks for confirmation, removes the note and its photo items, then reloads with the current
 * filter. The static notefirst flag lets OnAppearing load the list only on the first appearance
 * after construction, or after other code sets it again.
 */
namespace newDiary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notes : ContentPage
    {

        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// Set in the constructor and cleared after the first OnAppearing; being public and static,
        /// other code can set it to force the next appearance to reload.
        /// </summary>
        public static bool notefirst;
        private List<int> arrNoteId = new List<int>();
        public Notes()
        {
            InitializeComponent();
            notefirst = true;
            lstNoteView.ItemSelected += edit_itemselected;
            fab = new FloatingActionButtonView
            {
                ImageName = "Plus.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = async (sender, args) =>
                {
                    await Navigation.PushAsync(new manageNote(null));
                }
            };
            var absoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The XAML stackLayout becomes a child of the new absolute layout, and proportional
            // bounds of 0,0,1,1 make it fill the whole area.
            AbsoluteLayout.SetLayoutFlags(stackLayout,
               AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stackLayout,
                new Rectangle(0, 0, 1, 1));
            absoluteLayout.Children.Add(stackLayout);

            // With proportional position (1,1) and auto size, the button sits in the bottom-right
            // corner at its natural size.
            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(fab,
                new Rectangle(1,
                    1,
                    AbsoluteLayout.AutoSize,
                    AbsoluteLayout.AutoSize));
            absoluteLayout.Children.Add(fab);
            // The absolute layout replaces the XAML content, so the list and the button share one
            // surface.
            Content = absoluteLayout;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (notefirst)
            {
                showNotedetails(searchNoteBar.Text.Trim());
            }
            notefirst = false;
        }
        async void edit_itemselected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var note = e.SelectedItem as newDiary.Model.Note;
            // Clearing the selection lets a tap on the same row fire ItemSelected again; that
            // clear raises the event with null, which the check above ignores.
            lstNoteView.SelectedItem = null;
            await Navigation.PushAsync(new manageNote(note));
        }
        public void showNotedetails(string strNote)
        {
            lstNoteView.IsRefreshing = true;
            refreshData(strNote);
            lstNoteView.IsRefreshing = false;
        }
         private async void refreshData(string strNote)
        {
            // The reload is queued on the main thread, so it may run after showNotedetails has
            // already set IsRefreshing back to false.
            Device.BeginInvokeOnMainThread(() =>
            {
                lstNoteView.BeginRefresh();
                // Trimmed empty text loads all notes; any other text loads only the notes matched
                // by name.
                if(!string.IsNullOrEmpty(strNote))
                {
                    var list = App.DAUtil.GetAllNotedDetailsByName(strNote);
                    lstNoteView.ItemsSource = list;
                }
                else
                {
                    var list = App.DAUtil.GetAllNotedDetails();
                    lstNoteView.ItemsSource = list;
                }
                lstNoteView.EndRefresh();
            });
        }

        public async void delete_Clicked(object sender, EventArgs e)
        {
            Button item = (Button)sender;
            var notelist = App.DAUtil.GetAllNotedDetails();
            // The CommandParameter text is parsed as an int, so a value of "7" matches the note
            // whose ID is 7.
            var listitem = notelist.Where(itm => itm.ID == (int.Parse(item.CommandParameter.ToString()))).FirstOrDefault();
            var titleName = listitem.Title;
            var selected = await DisplayAlert("Confirm","Are you sure to delete '" + titleName + "'?", "Yes", "No");
            if (selected == true)
            {
                App.DAUtil.DeleteNote(listitem);
                // Photo items are looked up by the same note ID and deleted one by one after the
                // note.
                var lstPhoto =App.DAPhotoUtil.GetAllPhotoItemDetails(int.Parse(item.CommandParameter.ToString()));
                foreach(var itm in lstPhoto)
                {
                    App.DAPhotoUtil.DeletePhotoItem(itm);
                }
                showNotedetails(searchNoteBar.Text.Trim());
                newDiary.Model.ShowToastMessage.ShowMessage("'" + titleName+"' deleted successfully");
            }
            
        }
        public void deleteNote_OnTapped(object sender, EventArgs e)
        {
            
            Image item = (Image)sender;
            var objRecognizers = item.GestureRecognizers;
            var lstNote = App.DAUtil.GetAllNotedDetails();
            var gestureItem = (TapGestureRecognizer)objRecognizers[0];
            var result = lstNote.Where(itm => itm.ID == (int.Parse(gestureItem.CommandParameter.ToString()))).FirstOrDefault();
        }

        /// <summary>
        /// Each text change reloads with the trimmed text, so clearing the box shows all notes
        /// again.
        /// </summary>
        void OnsearchNoteBar_TextChanged(object sender, TextChangedEventArgs args)
        {
            showNotedetails(searchNoteBar.Text.Trim());
        }

        void OnsearchNoteBar_ButtonPressed(object sender, EventArgs args)
        {
            showNotedetails(searchNoteBar.Text.Trim());
        }
    }
}

/*
 * Page for creating or editing a diary note: its title, story text, background colour and attached
 * photos. Passing a null note sets up a blank page. Passing an existing note loads its photos with
 * GetPhotoFromDB and its fields with getData. A photo taken or picked is added to photoList and
 * newPhotoList and drawn as a thumbnail with a delete button. The text of lblPhotoIndex is a
 * running counter, and it supplies both the photo's index and the button's position. On save the
 * note is written, its stored photos are replaced on update, and newPhotoList is saved with
 * renumbered indexes before the page is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using newDiary.Model;
using System.IO;
using Plugin.Share;
using Plugin.Share.Abstractions;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Plugin.Media;
using Plugin.Media.Abstractions;


namespace newDiary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class manageNote : ContentPage
    {
		/// <summary>
		/// Set to true only when the page is built from an existing note; it makes save call
		/// EditNote instead of SaveNote.
		/// </summary>
		public bool isUpdate;
		/// <summary>
		/// ID of the note being edited; for a new note it is filled in during save from
		/// GetLastNotedId and then stamped on every photo.
		/// </summary>
		public int intId;
        /// <summary>
        /// Static, so it keeps its value across page instances; the constructor sets it only for an
        /// existing note, and GetPhotoFromDB loads from the database only when it is non-zero.
        /// </summary>
        public static int intNoteId = 0;
		/// <summary>
		/// Hex colour saved with the note; static, so it is cleared when a page opens and after a
		/// save to stop a later note inheriting it.
		/// </summary>
		public static string strBackValue = string.Empty;
		public static int iPhotoIndex = 0;
        public int intNoOfTap = 0;
		/// <summary>
		/// Every photo shown on the page, in thumbnail order; deletePhoto_OnClicked removes photos
		/// from it by position.
		/// </summary>
		public List<PhotoItem> photoList;
		/// <summary>
		/// The list that save writes and GetPhotoFromDB draws; after a deletion it is rebuilt from
		/// photoList with indexes 0 to n-1.
		/// </summary>
		public List<PhotoItem> newPhotoList;
		/// <summary>
		/// Carry the chosen file's path and name out of the switch in tbPhoto_Clicked to the
		/// PhotoItem built after it.
		/// </summary>
		public static string strPhotoPath = string.Empty;
		public static string strPhotoName = string.Empty;

		public manageNote(Note note)
		{
			photoList = new List<PhotoItem>();
			newPhotoList = new List<PhotoItem>();
			InitializeComponent();
			txtTitle.Focus();

			// "Story" is a placeholder that the focus handlers swap with empty text; for an
			// existing note getData replaces it with the saved story.
			editorNote.Text = "Story";
			strBackValue = string.Empty;
			if (note == null)
			{
				this.Title = string.Format("{0}  {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
				editorNote.TextColor = Color.Gray;
				// Share is offered only when editing an existing note.
				ToolbarItems.Remove(tbShare);
			}
			else
			{
				this.Title = note.Title.ToString();
				intId = note.ID;
				isUpdate = true;
				editorNote.TextColor = Color.Default;
                intNoteId = note.ID;
				// Must come after InitializeComponent, because it clears imageLayout and resets
				// lblPhotoIndex.
				GetPhotoFromDB(intId, false);
				getData(note);
			}
			editorNote.Focused += editorNote_Focused;
			editorNote.Unfocused += editorNote_Unfocused;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected async void tbShare_Clicked(object sender, EventArgs args)
		{
			// You can specify additional options here like title.
			await CrossShare.Current.Share(new ShareMessage
			{
				Text = editorNote.Text,
				Title = txtTitle.Text
			});
		}

		/// <summary>
		/// Each choice paints the four views and stores the matching ARGB hex, which getData later
		/// reads back with Color.FromHex; for example, "Green" stores "#FF90EE90", the LightGreen
		/// value. Cancel matches no case and changes nothing.
		/// </summary>
		protected async void tbBackColor_Clicked(object sender, EventArgs e)
		{
			string actionBackColor = await DisplayActionSheet("Select Background Color","Cancel", null, "Green", "Red", "Blue", "Yellow", "Gray");
			switch (actionBackColor)
			{
                case "Green":
					this.outerLayout.BackgroundColor = Color.LightGreen;
					this.imageLayout.BackgroundColor = Color.LightGreen;
					this.txtTitle.BackgroundColor = Color.LightGreen;
					this.editorNote.BackgroundColor = Color.LightGreen;
					strBackValue = "#FF90EE90";
					break;
				case "Red":
					this.outerLayout.BackgroundColor = Color.LightPink;
					this.imageLayout.BackgroundColor = Color.LightPink;
					this.txtTitle.BackgroundColor = Color.LightPink;
					this.editorNote.BackgroundColor = Color.LightPink;
					strBackValue = "#FFFFB6C1";
					break;
				case "Yellow":
					this.outerLayout.BackgroundColor = Color.LightYellow;
					this.imageLayout.BackgroundColor = Color.LightYellow;
					this.txtTitle.BackgroundColor = Color.LightYellow;
					this.editorNote.BackgroundColor = Color.LightYellow;
					strBackValue = "#FFFFFFE0";
					break;
				case "Blue":
					this.outerLayout.BackgroundColor = Color.LightSkyBlue;
					this.imageLayout.BackgroundColor = Color.LightSkyBlue;
					this.txtTitle.BackgroundColor = Color.LightSkyBlue;
					this.editorNote.BackgroundColor = Color.LightSkyBlue;
					strBackValue = "#FF87CEFA";
					break;
				case "Gray":
					this.outerLayout.BackgroundColor = Color.LightSlateGray;
					this.imageLayout.BackgroundColor = Color.LightSlateGray;
					this.txtTitle.BackgroundColor = Color.LightSlateGray;
					this.editorNote.BackgroundColor = Color.LightSlateGray;
					strBackValue = "#FF778899";
					break;
			}

		}

		protected async void tbExport_Clicked(object sender, EventArgs e)
		{
			string actionExport = await DisplayActionSheet("Select Export Option", "Cancel", null, "Txt", "Image");
			switch (actionExport)
			{
				case "Txt":
					break;
				case "Image":
					break;
			}
		}

		protected async void tbPhoto_Clicked(object sender, EventArgs e)
		{
			// Both branches build the same thumbnail: an 85-wide circle image and a 10-wide delete
			// button in a one-row grid. After the switch, the new PhotoItem takes the counter
			// value as its index and the counter goes up by one. For example, with two photos
			// shown the label reads "2", the third photo gets index 2, and the label becomes "3".
			// Cancel reaches default and returns before any PhotoItem is created.
			string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");
			switch (actionPhoto)
			{
				case "Camera":
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                        return;
                    }

                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        Directory = "Sample",
                        Name = Guid.NewGuid().ToString() + ".jpg"
                    });

                    // A cancelled capture returns null, so nothing is drawn or stored.
                    if (file == null)
                        return;

                    StackLayout stack = new StackLayout();
                    stack.Orientation = StackOrientation.Vertical;

                    var grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(85) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });

                    var image = new CircleImage
                    {
                        WidthRequest = 85,
                        HeightRequest = 85,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    };
                    image.Aspect = Aspect.AspectFill;
                    // Image tap event
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += OnTapGestureRecognizerTapped;
                    image.GestureRecognizers.Add(tapGestureRecognizer);
                    //size of image layout
                    imageLayout.HeightRequest = 90;
                    image.Source = file.Path.ToString();
					strPhotoPath = file.Path.ToString();
					// The name is the text after the last '/'; for example, ".../Sample/abc.jpg"
					// gives "abc.jpg". A path with no '/' gives the whole path, since LastIndexOf
					// returns -1.
					strPhotoName  = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);

                    var imgDelete = new Button();
                    imgDelete.WidthRequest = 10;
                    imgDelete.HeightRequest = 10;
                    imgDelete.Image = (Xamarin.Forms.FileImageSource)"removeIcon.png";
                    imgDelete.VerticalOptions = LayoutOptions.StartAndExpand;
                    imgDelete.BackgroundColor = Color.Transparent;
                    // The button carries the position this photo is about to take, which is the
                    // counter value before the increment below.
                    imgDelete.CommandParameter = lblPhotoIndex.Text.Trim();
                    imgDelete.Clicked += deletePhoto_OnClicked;
                    
                    
                    grid.Children.Add(image, 0, 0);
					grid.Children.Add(imgDelete, 1, 0);
					stack.Children.Add(grid);
					
                    imageLayout.Children.Add(stack);
					break;
				case "Album":

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                        return;
                    }


                    var photoPicker = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                    });


                    if (photoPicker == null)
                        return;

                    StackLayout stackLayout = new StackLayout();
                    stackLayout.Orientation = StackOrientation.Vertical;

                    var gridLayout = new Grid();
                    gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(85) });
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85) });
                    gridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });

                    var photo = new CircleImage
                    {
                        WidthRequest = 85,
                        HeightRequest = 85,
                        HorizontalOptions = LayoutOptions.CenterAndExpand
                    };
                    photo.Aspect = Aspect.AspectFill;
                    // Image tap event
                    var tapGestureRecognizerAlbum = new TapGestureRecognizer();
                    tapGestureRecognizerAlbum.Tapped += OnTapGestureRecognizerTapped;
                    photo.GestureRecognizers.Add(tapGestureRecognizerAlbum);

                    photo.Source = photoPicker.Path.ToString();
                    imageLayout.HeightRequest = 90;
					strPhotoPath = photoPicker.Path.ToString();
					strPhotoName  = photoPicker.Path.ToString().Substring(photoPicker.Path.ToString().LastIndexOf("/") + 1);

                    var imgDeleteAlbum = new Button();
                    imgDeleteAlbum.WidthRequest = 10;
                    imgDeleteAlbum.HeightRequest = 10;
                    imgDeleteAlbum.Image = (Xamarin.Forms.FileImageSource)"removeIcon.png";
                    imgDeleteAlbum.VerticalOptions = LayoutOptions.StartAndExpand;
                    imgDeleteAlbum.BackgroundColor = Color.Transparent;
                    imgDeleteAlbum.CommandParameter = lblPhotoIndex.Text.Trim();
                    imgDeleteAlbum.Clicked += deletePhoto_OnClicked;
                    
                    gridLayout.Children.Add(photo, 0, 0);
					gridLayout.Children.Add(imgDeleteAlbum, 1, 0);
					stackLayout.Children.Add(gridLayout);

                    imageLayout.Children.Add(stackLayout);
                    break;
				default:
					return;
			}

			PhotoItem photoDetails = new PhotoItem();
            // Save overwrites NoteId with intId, so the value set here lasts only until the note
            // is saved.
            photoDetails.NoteId = intNoteId;
			photoDetails.PhotoPath = strPhotoPath;
			photoDetails.PhotoName = strPhotoName;
			photoDetails.PhotoIndex = int.Parse(lblPhotoIndex.Text.Trim());
			photoList.Add(photoDetails);
			newPhotoList.Add(photoDetails);
			lblPhotoIndex.Text = (int.Parse(lblPhotoIndex.Text.Trim()) + 1).ToString();

		}

		/// <summary>
		/// Removes the photo at the position held by the button and renumbers the rest into
		/// newPhotoList from 0. It then redraws every thumbnail so each button carries its new
		/// position. For example, with photos 0, 1 and 2, deleting 1 leaves two photos numbered 0
		/// and 1, and the former third button now carries "1".
		/// </summary>
		public void deletePhoto_OnClicked(Object sender, EventArgs e)
		{
			var button = (Button)sender;
			var intIndex = int.Parse(button.CommandParameter.ToString());
			photoList.RemoveAt(intIndex);

			newPhotoList.Clear();
			int x = 0;
			var sortedPhoto = from itm in photoList select itm;

			foreach (var itm in sortedPhoto)
			{
				itm.PhotoIndex = x;
				newPhotoList.Add(itm);
				x++;
			}

			imageLayout.Children.RemoveAt(int.Parse(button.CommandParameter.ToString()));
			// Passing true stops the redraw from reloading the lists from the database and
			// undoing the deletion.
			GetPhotoFromDB(intId, true);
		}

        /// <summary>
        /// Opens the ViewPhoto popup for the tapped thumbnail; if the image source is not a
        /// FileImageSource, the popup gets an empty path.
        /// </summary>
        protected async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            Image image = (Image)sender;
            string itmPath = string.Empty;
            if (image.Source is FileImageSource)
            {
                FileImageSource fileImageSource = (FileImageSource)image.Source;
                itmPath = fileImageSource.File;
            }

            await Navigation.PushPopupAsync(new ViewPhoto( itmPath));
        }

        /// <summary>
        /// Only the exact placeholder text is cleared, and the text colour returns to normal for
        /// typing.
        /// </summary>
        private void editorNote_Focused(object sender, FocusEventArgs e)
		{
			if (editorNote.Text.Equals("Story"))
			{
				editorNote.Text = "";
				editorNote.TextColor = Color.Default;
			}
		}

		/// <summary>
		/// Puts the grey placeholder back whenever the editor is left empty.
		/// </summary>
		private void editorNote_Unfocused(object sender, FocusEventArgs e)
		{
			if (editorNote.Text.Equals(""))
			{
				editorNote.Text = "Story";
				editorNote.TextColor = Color.Gray;
			}
		}

		/// <summary>
		/// Fills the title field, the story and the page title from the note; it runs after
		/// GetPhotoFromDB in the constructor and replaces the "Story" placeholder with the saved
		/// text.
		/// </summary>
		protected void getData(Note note)
		{
			txtTitle.Text = note.Title.ToString();
			editorNote.Text = note.NoteDetails.ToString();
			this.Title = note.Title.ToString();
			string strBackColor = note.BackGroundColor.ToString();
			// An empty stored colour leaves the default backgrounds; the value is copied into
			// strBackValue so a later save keeps it.
			if (!string.IsNullOrEmpty(note.BackGroundColor))
			{
				this.outerLayout.BackgroundColor = Xamarin.Forms.Color.FromHex(note.BackGroundColor.ToString()); 
				this.imageLayout.BackgroundColor = Xamarin.Forms.Color.FromHex(note.BackGroundColor.ToString()); 
				this.txtTitle.BackgroundColor = Xamarin.Forms.Color.FromHex(note.BackGroundColor.ToString()); 
				this.editorNote.BackgroundColor = Xamarin.Forms.Color.FromHex(note.BackGroundColor.ToString()); 
				strBackValue = note.BackGroundColor.ToString();
			}

		} 

		/// <summary>
		/// isDeleted true means neither list is refetched, so the redraw shows the edited in-memory
		/// list.
		/// </summary>
		protected void GetPhotoFromDB(int iNoteId, bool isDeleted)
		{
			// The database is read only when the static intNoteId is non-zero; otherwise the
			// current lists are just redrawn.
			if (intNoteId != 0)
			{
				if (!isDeleted)
				{
					photoList = App.DAPhotoUtil.GetAllPhotoItemDetails(iNoteId);
					newPhotoList = App.DAPhotoUtil.GetAllPhotoItemDetails(iNoteId);
				}
			}
			imageLayout.Children.Clear();
			// The counter is reset and then incremented once per thumbnail, so each delete button
			// holds its position. With three photos the buttons carry "0", "1" and "2", and the
			// label ends at "3", the index tbPhoto_Clicked gives the next photo.
			lblPhotoIndex.Text = "0";
			var sortedPhoto = from itm in newPhotoList select itm;
			foreach (var itm in sortedPhoto)
			{
                StackLayout stack = new StackLayout();
                stack.Orientation = StackOrientation.Vertical;

                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(85) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });

                var image = new CircleImage
                {
                    WidthRequest = 85,
                    HeightRequest = 85,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                image.Aspect = Aspect.AspectFill;
                // Image tap event
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += OnTapGestureRecognizerTapped;
                image.GestureRecognizers.Add(tapGestureRecognizer);
                //size of image layout
                imageLayout.HeightRequest = 90;
                image.Source = (itm.PhotoPath).ToString();

                var imgDelete = new Button();
                imgDelete.WidthRequest = 10;
                imgDelete.HeightRequest = 10;
                imgDelete.Image = (Xamarin.Forms.FileImageSource)"removeIcon.png";
                imgDelete.VerticalOptions = LayoutOptions.StartAndExpand;
                imgDelete.BackgroundColor = Color.Transparent;
                imgDelete.CommandParameter = lblPhotoIndex.Text.Trim();
                imgDelete.Clicked += deletePhoto_OnClicked;


                grid.Children.Add(image, 0, 0);
                grid.Children.Add(imgDelete, 1, 0);
                stack.Children.Add(grid);
                imageLayout.Children.Add(stack);
                lblPhotoIndex.Text = (int.Parse(lblPhotoIndex.Text.Trim()) + 1).ToString();
			}
		}

		private async void btnSave_Clicked(object sender, EventArgs e)
		{
			Note notes = new Note();
			// A title that is blank after trimming shows a toast, and nothing is saved.
			if (txtTitle.Text.Trim() == "")
			{
				ShowToastMessage.ShowMessage("Please enter Title.");
				return;
			}
			else
			{
				notes.Title = txtTitle.Text;
				// The grey "Story" placeholder is no story, so it is saved as empty.
				notes.NoteDetails = editorNote.Text.Equals("Story") ? "" : editorNote.Text;
				// The display date is the short date and short time joined by two spaces, the same
				// format the constructor uses for a new note's page title.
				notes.CreateFormatDate = DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString();
				notes.CreatedDate = DateTime.Now;
				notes.BackGroundColor = strBackValue;

				if (isUpdate == false)
				{
					App.DAUtil.SaveNote(notes);
					// The first note returned by GetLastNotedId is taken as the one just saved,
					// and its ID ties the photos to it. An empty result makes intIds[0] throw.
					var lstNote = App.DAUtil.GetLastNotedId().Take(1).ToList();
					var intIds = (from x in lstNote select x.ID).ToArray();
					intId = intIds[0];
					ShowToastMessage.ShowMessage("'" + txtTitle.Text.Trim() + "' has been added successfully");
				}
				else
				{
					notes.ID = intId;
					App.DAUtil.EditNote(notes);
					// The stored photos are deleted before the loop below saves newPhotoList, so
					// the saved set matches what the page shows instead of being added to the old
					// rows.
					deleteDBPhoto();
					ShowToastMessage.ShowMessage("'" + txtTitle.Text.Trim() + "' has been updated successfully");
				}


				// Numbering follows list order, so the stored indexes run from 0 to n-1 with no
				// gaps, whatever indexes the photos carried before.
				int i = 0;
				var sortedPhoto = from itm in newPhotoList select itm;

				foreach (var itm in sortedPhoto)
				{
					itm.PhotoIndex = i;
					itm.NoteId = intId;
					App.DAPhotoUtil.SavePhotoItem(itm);
					i++;
				}
				Notes.notefirst = true;
				strBackValue = string.Empty;
				await Navigation.PopAsync(true);
			}




		}

		/// <summary>
		/// Deletes every photo row stored for intId; it is called only from btnSave_Clicked when
		/// updating, before the page's photo list is saved again.
		/// </summary>
		protected void deleteDBPhoto()
		{
			var lstPhoto = App.DAPhotoUtil.GetAllPhotoItemDetails(intId);
			foreach (var itm in lstPhoto)
			{
				App.DAPhotoUtil.DeletePhotoItem(itm);
			}
		}
	}
}

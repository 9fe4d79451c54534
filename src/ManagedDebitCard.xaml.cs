/*
 * Provides one page for viewing, adding and editing a saved debit card, including photos of its
 * front and back. The constructor puts the XAML layout under a floating edit button and picks a
 * mode. With a card it starts in read-only view through getViewData, and the button switches it to
 * editing through getEditData. With no card it opens as a blank entry form. The photo tap handlers
 * and uploadPic record the chosen photos in the string fields, and btnSave_Clicked checks the name
 * against stored cards before updateDebitCard builds the record from those fields and the inputs
 * and writes it through App.DADebitCardUtil.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using newDiary.Model;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ManagedDebitCard : ContentPage
    {
        /// <summary>
        /// Floating edit button. It is visible only in view mode, and pressing it switches the page
        /// to editing for the card passed to the constructor.
        /// </summary>
        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// True when the page was opened with an existing card, so that saving edits that record
        /// instead of inserting a new one.
        /// </summary>
        public bool isUpdate = false;
        public bool isFav = false;
        /// <summary>
        /// ID of the card being edited, or 0 for a new card. The photo removal handlers check this
        /// before writing to storage.
        /// </summary>
        public int intDebitCardId;
        /// <summary>
        /// Photo fields that updateDebitCard copies into the saved record. getEditData seeds them
        /// from the stored card, uploadPic replaces them and the remove action clears them.
        /// </summary>
        public string strFrontPath = string.Empty;
        public string strFrontPhotoName = string.Empty;
        public string strBackPath = string.Empty;
        public string strBackPhotoName = string.Empty;
        /// <summary>
        /// True while the page only displays the card. The photo tap handlers use it to choose
        /// between showing a photo and offering to change it.
        /// </summary>
        public bool isView = true;

        public ManagedDebitCard (Model.DebitCard debit)
        {
            // Must run first so that mainStackLayout and the other XAML controls exist before they
            // are moved and filled below.
            InitializeComponent();

            fab = new FloatingActionButtonView
            {
                ImageName = "EditIcon.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = (sender, args) =>
                {
                    isView = false;
                    // Uses the card object captured when the page was built, not a reloaded one.
                    getEditData(debit);
                }
            };

            // The XAML content is moved into an absolute layout so that the button can float over
            // it.
            AbsoluteLayout abs = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            AbsoluteLayout.SetLayoutFlags(mainStackLayout, AbsoluteLayoutFlags.All);
            // Proportional bounds (0, 0, 1, 1) make the main layout fill the whole page.
            AbsoluteLayout.SetLayoutBounds(mainStackLayout, new Rectangle(0, 0, 1, 1));
            abs.Children.Add(mainStackLayout);

            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            // Position (1, 1) with proportional positioning pins the auto-sized button to the
            // bottom-right corner.
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1f, 1f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            abs.Children.Add(fab);

            // Replaces the XAML content with the new layout that holds both the form and the
            // button.
            this.Content = abs;


            // A null card means a new entry. The inputs keep the visibility set in XAML, and the
            // edit button stays hidden because the form is already editable.
            if (debit != null)
            {
                isUpdate = true;
                intDebitCardId = debit.ID;
                fab.IsVisible = true;
                getViewData(debit);
            }
            else
            {
                isView = false;
                fab.IsVisible = false;
                isUpdate = false;
                intDebitCardId = 0;
            }
        }

        /// <summary>
        /// Read-only mode: it hides every input and shows its label twin with the stored value.
        /// Clearing the toolbar icon removes the visible save action.
        /// </summary>
        private void getViewData(Model.DebitCard debit)
        {
            isView = true;
            fab.IsVisible = true;
            tbSave.Icon = "";
            // An empty stored path shows the placeholder image. The tap handlers later compare the
            // source with "cardImage.png" to tell whether there is a real photo.
            if (debit.FrontPhotoPath == "")
            {
                frontPhoto.Source = ("cardImage.png");
            }
            else {
                frontPhoto.Source = (debit.FrontPhotoPath);
            }
            if (debit.BackPhotoPath == "")
            {
                backPhoto.Source = ("cardImage.png");
            }
            else {
                backPhoto.Source = (debit.BackPhotoPath);
            }
            txtCardName.IsVisible = false;
            lblViewCardName.IsVisible = true;
            lblViewCardName.Text = debit.CardName.ToString();

            txtBankName.IsVisible = false;
            lblViewBankName.IsVisible = true;
            lblViewBankName.Text = debit.BankName.ToString();

            txtCardHolderName.IsVisible = false;
            lblViewCardHolderName.IsVisible = true;
            lblViewCardHolderName.Text = debit.CardHolderName.ToString();

            txtCardNumber.IsVisible = false;
            lblViewCardNumber.IsVisible = true;
            lblViewCardNumber.Text = debit.CardNumber.ToString();

            pkCardType.IsVisible = false;
            lblViewCardType.IsVisible = true;
            lblViewCardType.Text = debit.CardType.ToString();

            txtValidThru.IsVisible = false;
            lblViewValidThru.IsVisible = true;
            lblViewValidThru.Text = debit.ValidThru.ToString();

            txtPIN.IsVisible = false;
            lblViewPIN.IsVisible = true;
            lblViewPIN.Text = debit.PIN.ToString();

            txtCVV.IsVisible = false;
            lblViewCVV.IsVisible = true;
            // If CVV is null, the CVV label is left with whatever text it already had.
            if (debit.CVV != null)
            {
                lblViewCVV.Text = debit.CVV.ToString();
            }
        }

        /// <summary>
        /// Edit mode: it does the reverse of getViewData by showing the inputs filled with the
        /// stored values and hiding the labels, and it restores the save icon.
        /// </summary>
        private void getEditData(Model.DebitCard debit)
        {
            isView = false;
            fab.IsVisible = false;
            tbSave.Icon = "saveIcon.png";
            // The stored photos stay with the card unless they are changed or removed here.
            strFrontPath = debit.FrontPhotoPath;
            strFrontPhotoName = debit.FrontPhotoName;
            strBackPath = debit.BackPhotoPath;
            strBackPhotoName = debit.BackPhotoName;
            if (debit.FrontPhotoPath == "")
            {
                frontPhoto.Source = ("cardImage.png");
            }
            else {
                frontPhoto.Source = (debit.FrontPhotoPath);
            }
            if (debit.BackPhotoPath == "")
            {
                backPhoto.Source = ("cardImage.png");
            }
            else {
                backPhoto.Source = (debit.BackPhotoPath);
            }
            txtCardName.IsVisible = true;
            txtCardName.Text = debit.CardName.ToString();
            lblViewCardName.IsVisible = false;

            txtBankName.IsVisible = true;
            txtBankName.Text = debit.BankName.ToString();
            lblViewBankName.IsVisible = false;

            txtCardHolderName.IsVisible = true;
            txtCardHolderName.Text = debit.CardHolderName.ToString();
            lblViewCardHolderName.IsVisible = false;

            txtCardNumber.IsVisible = true;
            txtCardNumber.Text = debit.CardNumber.ToString();
            lblViewCardNumber.IsVisible = false;

            pkCardType.IsVisible = true;
            // The picker is matched by item value, so a stored type that is not one of the
            // picker's items leaves nothing selected.
            pkCardType.SelectedItem = debit.CardType.ToString();
            lblViewCardType.IsVisible = false;

            txtValidThru.IsVisible = true;
            txtValidThru.Text = debit.ValidThru.ToString();
            lblViewValidThru.IsVisible = false;

            txtPIN.IsVisible = true;
            txtPIN.Text = debit.PIN.ToString();
            lblViewPIN.IsVisible = false;

            txtCVV.IsVisible = true;
            txtCVV.Text = Convert.ToString(debit.CVV);
            lblViewCVV.IsVisible = false;
        }

        /// <summary>
        /// Builds a fresh card from the page state and writes it. It returns false without writing
        /// anything when the card name is empty or the expiry fails validThru. Every other field is
        /// optional and falls back to "".
        /// </summary>
        protected bool updateDebitCard(bool isUpdateData)
        {
            Model.DebitCard debit = new Model.DebitCard();

            // Null or empty photo fields are stored as "" so that the view code's == "" check
            // shows the placeholder.
            if (!string.IsNullOrEmpty(strFrontPhotoName))
            {
                debit.FrontPhotoName = strFrontPhotoName;
            }
            else {
                debit.FrontPhotoName = "";
            }
            if (!string.IsNullOrEmpty(strFrontPath))
            {
                debit.FrontPhotoPath = strFrontPath;
            }
            else
            {
                debit.FrontPhotoPath = "";
            }
            if (!string.IsNullOrEmpty(strBackPhotoName))
            {
                debit.BackPhotoName = strBackPhotoName;
            }
            else {
                debit.BackPhotoName = "";
            }
            if (!string.IsNullOrEmpty(strBackPath))
            {
                debit.BackPhotoPath = strBackPath;
            }
            else {
                debit.BackPhotoPath = "";
            }

            // Card name is the only required text field, and it is checked before any other input.
            if (!string.IsNullOrEmpty(txtCardName.Text.Trim()))
            {
                debit.CardName = txtCardName.Text.Trim();
            }
            else
            {
                debit.CardName = "";
                ShowToastMessage.ShowMessage("Please enter Cardname.");
                return false;
            }
            if (!string.IsNullOrEmpty(txtBankName.Text.Trim()))
            {
                debit.BankName = txtBankName.Text.Trim();
            }
            else
            {
                debit.BankName = "";
            }
            if (!string.IsNullOrEmpty(txtCardHolderName.Text.Trim()))
            {
                debit.CardHolderName = txtCardHolderName.Text.Trim();
            }
            else
            {
                debit.CardHolderName = "";
            }
            if (!string.IsNullOrEmpty(txtCardNumber.Text.Trim()))
            {
                debit.CardNumber = txtCardNumber.Text.Trim();
            }
            else
            {
                debit.CardNumber = "";
            }
            // Index 0 is treated as the picker's placeholder entry, and its text is stored instead
            // of a real type.
            if (pkCardType.SelectedIndex != 0)
            {
                debit.CardType = pkCardType.SelectedItem.ToString();
            }
            else
            {
                debit.CardType = "Select Card Type";
            }
            // An empty expiry is allowed. A non-empty one must pass validThru. For example, "7/28"
            // is accepted, while "07/28" and "7/2028" are rejected.
            if (!string.IsNullOrEmpty(txtValidThru.Text.Trim()))
            {
                if (validThru(txtValidThru.Text.Trim()))
                {
                    debit.ValidThru = txtValidThru.Text.Trim();
                }
                else
                {
                    ShowToastMessage.ShowMessage("'" + txtValidThru.Text.Trim() + "' is not a valid Thru.");
                    return false;
                }
            }
            else
            {
                debit.ValidThru = "";
            }
            if (!string.IsNullOrEmpty(txtPIN.Text.Trim()))
            {
                debit.PIN = txtPIN.Text.Trim();
            }
            else
            {
                debit.PIN = "";
            }
            if (!string.IsNullOrEmpty(txtCVV.Text))
            {
                debit.CVV = txtCVV.Text.Trim();
            }
            else
            {
                debit.CVV = "";
            }
            // The creation date is reset to now on every save, including edits.
            debit.CreatedDate = DateTime.Now;
            if (isUpdateData)
            {
                // Edits reuse the stored ID so that the existing record is overwritten.
                debit.ID = intDebitCardId;
                App.DADebitCardUtil.EditDebitCardItem(debit);
            }
            else
            {
                App.DADebitCardUtil.SaveDebitCardItem(debit);
            }
            // Marks the page as viewing again, although the caller pops the page right after a
            // successful save.
            isView = true;
            return true;
        }

        /// <summary>
        /// Rejects a duplicate card name before saving. When editing, the lookup also gets the
        /// card's ID. When adding, it checks the name alone. Validation failures inside
        /// updateDebitCard leave the page open with its current values.
        /// </summary>
        async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (isUpdate)
            {
                List<Model.DebitCard> ldebit = App.DADebitCardUtil.GetAllDebitCardDetailsByNameExists(txtCardName.Text.Trim(), intDebitCardId);
                if (ldebit.Count > 0)
                {
                    ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + "' already exists in Debit Card.");
                    return;
                }
                if (updateDebitCard(isUpdate))
                {
                    ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + "' has been updated succesfully.");
                    // Sets a flag on DebitCard before leaving the page.
                    DebitCard.debitfirst = true;
                    // Clears the photo fields after a successful write so that they no longer hold
                    // this card's paths.
                    strFrontPath = String.Empty;
                    strFrontPhotoName = String.Empty;

                    strBackPath = String.Empty;
                    strBackPhotoName = String.Empty;

                    await Navigation.PopAsync(true);
                }
            }
            else
            {
                // A new card is rejected if any stored card already has the same trimmed name.
                List<Model.DebitCard> ldebit = App.DADebitCardUtil.GetAllDebitCardDetailsByName(txtCardName.Text.Trim());
                if (ldebit.Count > 0)
                {
                    ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + "' already exists in Debit Card.");
                    return;
                }
                if (updateDebitCard(isUpdate))
                {
                    ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + "' has been saved succesfully.");
                    DebitCard.debitfirst = true;
                    strFrontPath = String.Empty;
                    strFrontPhotoName = String.Empty;

                    strBackPath = String.Empty;
                    strBackPhotoName = String.Empty;

                    await Navigation.PopAsync(true);
                }
            }
        }

        /// <summary>
        /// Accepts "month/year" only when the text before the first slash is exactly "1" to "12"
        /// and the text after it is exactly "15" to "40". Because of this, leading zeros and
        /// four-digit years fail, and anything after a second slash is ignored. For example,
        /// "12/30" gives true, while "13/30", "1/41" and "1230" give false.
        /// </summary>
        internal static bool validThru(string strValid)
        {
            bool isValidMonth = false;
            bool isValidYear = false;
            if (strValid.Contains("/"))
            {
                string[] SplitedValues = strValid.Split('/');
                // Compares strings, so the value must be written the same way int.ToString writes
                // it, with no spaces or padding.
                for (var i = 1; i <= 12; i++)
                {
                    if (SplitedValues[0] == i.ToString())
                    {
                        isValidMonth = true;
                    }
                }
                for (var i = 15; i <= 40; i++)
                {
                    if (SplitedValues[1] == i.ToString())
                    {
                        isValidYear = true;
                    }
                }
            }
            if (isValidMonth && isValidYear)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the user take or pick a photo and stores it as the front or back image. Any value
        /// other than "front" is treated as the back. Callers do not await it, so the tap handler
        /// finishes before the photo arrives and the fields change later. Cancelling or getting no
        /// file leaves everything as it was.
        /// </summary>
        private async void uploadPic(Image img, String strCardTypePic)
        {
            var actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");
            
            if (actionPhoto == "Camera")
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }

                // Camera shots get a new GUID file name with a .jpg extension in a directory named
                // "Sample", so each shot gets a unique file name.
                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                    Directory = "Sample",
                    Name = Guid.NewGuid().ToString() + ".jpg"
                });

                // A null file means the user backed out of the camera.
                if (file == null)
                    return;
                if (strCardTypePic == "front")
                {
                    img.Source = file.Path.ToString();
                    strFrontPath = file.Path.ToString();
                    // The stored name is the part after the last "/". For example,
                    // ".../Sample/ab12.jpg" gives "ab12.jpg". A path with no "/" gives LastIndexOf
                    // -1, so +1 = 0 and the whole path is used.
                    strFrontPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
                else
                {
                    img.Source = file.Path.ToString();
                    strBackPath = file.Path.ToString();
                    strBackPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
            }
            else if (actionPhoto == "Album")
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                // Album picks are saved by their returned path. Unlike camera shots, they get no
                // new name or directory here.
                var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                });

                if (file == null)
                    return;
                if (strCardTypePic == "front")
                {
                    img.Source = file.Path.ToString();
                    strFrontPath = file.Path.ToString();
                    strFrontPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
                else
                {
                    img.Source = file.Path.ToString();
                    strBackPath = file.Path.ToString();
                    strBackPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
            }
        }

        /// <summary>
        /// Front photo tap. In view mode it opens a real photo in a popup and ignores the
        /// placeholder. In edit mode it goes straight to uploadPic when there is no photo yet, and
        /// otherwise offers view, change or remove.
        /// </summary>
        protected async void OnTapfrontPhotoTapped(object sender, EventArgs e)
        {
            // Reads the file name back from the image source that was last set on frontPhoto. The
            // cast assumes that source is a file image source.
            FileImageSource sourceFront = (FileImageSource)frontPhoto.Source;
            string strFileName = sourceFront.File;
            
            if (isView)
            {
                if (strFileName != "cardImage.png")
                {
                    await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                }
            }
            else
            {
                if (strFileName == "cardImage.png")
                {
                    // Not awaited, so this handler returns while the action sheet from uploadPic
                    // is still open.
                    uploadPic(frontPhoto, "front");
                }
                else
                {
                    string actionPic = "";
                    if (isView)
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                    }
                    else
                    {
                        actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");
                    }
                    if (actionPic == "Change Photo")
                    {
                        uploadPic(frontPhoto, "front");
                    }
                    else if (actionPic == "View Photo")
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                    }
                    else if (actionPic == "Remove Photo")
                    {
                        bool answer = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (answer)
                        {
                            // For a stored card, the removal is written to storage at once. The
                            // record is rebuilt from the stored copy with only the front photo
                            // cleared, so unsaved edits in the inputs are not written by this
                            // step. For a new card, only the page fields are cleared.
                            if (intDebitCardId != 0)
                            {
                                // Updates every record returned for this ID by copying its stored
                                // values, with the front photo set to "".
                                List<Model.DebitCard> ldebit = App.DADebitCardUtil.GetAllDebitCardDetailsById(intDebitCardId);
                                foreach (var debit in ldebit)
                                {
                                    var debitUpdate = new Model.DebitCard
                                    {
                                        ID = debit.ID,
                                        FrontPhotoName = "",
                                        FrontPhotoPath = "",
                                        BackPhotoName = debit.BackPhotoName,
                                        BackPhotoPath = debit.BackPhotoPath,
                                        CardName = debit.CardName,
                                        BankName = debit.BankName,
                                        CardHolderName = debit.CardHolderName,
                                        CardNumber = debit.CardNumber,
                                        CardType = debit.CardType,
                                        ValidThru = debit.ValidThru,
                                        PIN = debit.PIN,
                                        CVV = debit.CVV,
                                        CreatedDate = DateTime.Now,
                                    };
                                    App.DADebitCardUtil.EditDebitCardItem(debitUpdate);
                                }
                            }
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            // Resetting the source to the placeholder makes later taps go straight
                            // to the upload path. Clearing the fields makes a later save store ""
                            // for the front photo.
                            frontPhoto.Source = "cardImage.png";
                            strFrontPath = "";
                            strFrontPhotoName = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Back photo tap. It follows the same steps as the front handler but uses backPhoto and
        /// the back photo fields.
        /// </summary>
        protected async void OnTapbackPhotoTapped(object sender, EventArgs e)
        {
            // The cast assumes backPhoto's source is a file image source, which holds for the
            // paths and placeholder name set on this page.
            FileImageSource sourceBack = (FileImageSource)backPhoto.Source;
            string strFileName = sourceBack.File;
            
            if (isView)
            {
                if (strFileName != "cardImage.png")
                {
                    await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                }
            }
            else
            {
                if (strFileName == "cardImage.png")
                {
                    uploadPic(backPhoto, "back");
                }
                else
                {
                    string actionPic = "";
                    if (isView)
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                    }
                    else
                    {
                        actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");
                    }
                    if (actionPic == "Change Photo")
                    {
                        uploadPic(backPhoto, "back");
                    }
                    else if (actionPic == "View Photo")
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                    }
                    else if (actionPic == "Remove Photo")
                    {
                        bool answer = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (answer)
                        {
                            if (intDebitCardId != 0)
                            {
                                // Rewrites the stored card with only the back photo cleared and
                                // keeps the stored values of every other field.
                                List<Model.DebitCard> ldebit = App.DADebitCardUtil.GetAllDebitCardDetailsById(intDebitCardId);
                                foreach (var debit in ldebit)
                                {
                                    var debitUpdate = new Model.DebitCard
                                    {
                                        ID = debit.ID,
                                        FrontPhotoName = debit.FrontPhotoName,
                                        FrontPhotoPath = debit.FrontPhotoPath,
                                        BackPhotoName = "",
                                        BackPhotoPath = "",
                                        CardName = debit.CardName,
                                        BankName = debit.BankName,
                                        CardHolderName = debit.CardHolderName,
                                        CardNumber = debit.CardNumber,
                                        CardType = debit.CardType,
                                        ValidThru = debit.ValidThru,
                                        PIN = debit.PIN,
                                        CVV = debit.CVV,
                                        CreatedDate = DateTime.Now,
                                    };
                                    App.DADebitCardUtil.EditDebitCardItem(debitUpdate);
                                }
                            }
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            // After this, later taps on the back image treat it as having no
                            // photo, and a save stores "" for the back photo.
                            backPhoto.Source = "cardImage.png";
                            strBackPath = "";
                            strBackPhotoName = "";
                        }
                    }
                }
            }
        }
    }
}

/*
 * Lets the user attach, view, replace and remove the front and back photos of a card on the
 * ManagedCreditCard page. The two tap handlers read the current image source to decide what to do.
 * The file name cardImage.png marks an empty slot, and any other name marks a photo. In view mode
 * the handlers only open a ViewPhoto popup. Otherwise an empty slot goes straight to uploadPic,
 * and a filled slot offers view, change or remove. uploadPic fills the Image and the class fields
 * holding the chosen path and bare file name, while removal blanks those fields and, for a card
 * with a nonzero id, rewrites the stored record with that side's photo cleared.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using newDiary.Model;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    public partial class ManagedCreditCard : ContentPage
    {
        /// <summary>
        /// Asks for a photo source, shows the chosen photo in img and records its path and file
        /// name. These go in the front fields when strCardTypePic is "front" and in the back fields
        /// for any other value. Being async void, it cannot be awaited, so the tap handlers return
        /// while the sheet or camera is still open. Any choice other than "Camera" or "Album", such
        /// as Cancel, leaves everything unchanged.
        /// </summary>
        private async void uploadPic(Image img,string strCardTypePic)
        {
            var actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");
            if (actionPhoto == "Camera")
            {
                // Take Photo  
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    // With no usable camera, the image and path fields keep their previous values.
                    await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }
                // A new GUID file name in the Sample directory keeps repeated captures from
                // overwriting each other's files.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = Guid.NewGuid().ToString() + ".jpg",
                    PhotoSize = PhotoSize.Medium
                });
                // A null file means the capture was cancelled, so nothing is changed.
                if (file == null)
                {
                    return;
                }
                if(strCardTypePic == "front")
                {
                    img.Source = ImageSource.FromFile(file.Path);
                    strFrontPath = file.Path.ToString();
                    // Keeps only the text after the last slash: /storage/Sample/ab12.jpg gives
                    // ab12.jpg, and a path with no slash gives LastIndexOf -1, so the whole path
                    // is kept.
                    strFrontPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
                else
                {
                    img.Source = ImageSource.FromFile(file.Path);
                    strBackPath = file.Path.ToString();
                    strBackPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
                    
            }
            else if (actionPhoto == "Album")
            {
                //Pick Photo
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                // Unlike the camera branch, no directory or name is set, so the photo keeps
                // whatever path the picker returns.
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });

                // A cancelled pick returns null and leaves the slot as it was.
                if (file == null)
                    return;
                if (strCardTypePic == "front")
                {
                    img.Source = ImageSource.FromFile(file.Path);
                    strFrontPath = file.Path.ToString();
                    strFrontPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
                else
                {
                    img.Source = ImageSource.FromFile(file.Path);
                    strBackPath = file.Path.ToString();
                    strBackPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                }
            }
        }

        /// <summary>
        /// Handles taps on the front image. Source must be a FileImageSource or the cast throws,
        /// and its File name decides the action.
        /// </summary>
        protected async void OnTapfrontPhotoTapped(object sender, EventArgs e)
        {
            FileImageSource sourceFront = (FileImageSource)frontPhoto.Source;
            string strFileName = sourceFront.File;

            // In view mode only a real photo is opened; tapping the placeholder does nothing.
            if (isView)
            {
                if(strFileName != "cardImage.png")
                    await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
            }
            else
            {
                // An empty slot skips the menu and goes straight to choosing a photo.
                if (strFileName == "cardImage.png")
                {
                    uploadPic(frontPhoto,"front"); 
                }
                else
                {
                    var actionPic = "";
                    if (isView)
                    { 
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
                    }
                    else
                    { 
                        // Only the exact button texts tested below trigger an action, so Cancel or
                        // dismissing the sheet leaves the photo as it is.
                        actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");
                    }
                    if (actionPic == "Change Photo")
                    {
                        uploadPic(frontPhoto, "front");
                    }
                    else if (actionPic == "View Photo")
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
                    }
                    else if (actionPic == "Remove Photo")
                    {
                        // Removal needs explicit confirmation; answering No leaves both the screen
                        // and the store untouched.
                        var result = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (result)
                        {
                            // With an id of 0 the store is not touched, and only the on-screen
                            // image and fields are cleared below.
                            if(intCreditCardId != 0)
                            {
                                // Each record returned for this id is rebuilt field by field from
                                // its stored values with only the front photo name and path
                                // blanked, then written back through EditCreditCardItem. The back
                                // photo and all card details carry over unchanged.
                                var creditItems = App.DACreditCardUtil.GetAllCreditCardDetailsById(intCreditCardId);
                                foreach (var item in creditItems)
                                {
                                        Model.CreditCard cred = new Model.CreditCard();
                                        cred.ID = item.ID;
                                        cred.FrontPhotoName = "";
                                        cred.FrontPhotoPath = "";
                                        cred.BackPhotoName = item.BackPhotoName;
                                        cred.BackPhotoPath = item.BackPhotoPath;
                                        cred.CardName = item.CardName;
                                        cred.BankName = item.BankName;
                                        cred.CardHolderName = item.CardHolderName;
                                        cred.CardNumber = item.CardNumber;
                                        cred.CardType = item.CardType;
                                        cred.ValidFrom = item.ValidFrom;
                                        cred.ValidThru = item.ValidThru;
                                        cred.PIN = item.PIN;
                                        cred.CVV = item.CVV;
                                        cred.Username = item.Username;
                                        cred.Password = item.Password;
                                        cred.TPassword = item.TPassword;
                                        cred.FSeqQn = item.FSeqQn;
                                        cred.FSeqAns = item.FSeqAns;
                                        cred.SSeqQn = item.SSeqQn;
                                        cred.SSeqAns = item.SSeqAns;
                                        cred.Limit = item.Limit;
                                        // CreatedDate is not copied but set to the current time on
                                        // every such edit.
                                        cred.CreatedDate = DateTime.Now;
                                        App.DACreditCardUtil.EditCreditCardItem(cred); 
                                }
                            }
                            // Setting Source back to cardImage.png returns the slot to the state
                            // the tap checks treat as empty, and the cleared fields drop the photo
                            // from what the page holds.
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            frontPhoto.Source ="cardImage.png";
                            strFrontPath = "";
                            strFrontPhotoName = "";
                        } 
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the front handler for the back image, passing "back" to uploadPic and clearing
        /// only the back photo fields.
        /// </summary>
        protected async void OnTapbackPhotoTapped(object sender, EventArgs e)
        {
            FileImageSource sourceBack = (FileImageSource)backPhoto.Source;
            string strFileName = sourceBack.File;
            if (isView)
            {
                if(strFileName != "cardImage.png")
                     await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
            }
            else
            {
                if (strFileName == "cardImage.png")
                {
                    uploadPic(backPhoto, "back");
                }
                else
                {
                    var actionPic = "";
                    if (isView)
                    { 
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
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
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
                    }
                    else if (actionPic == "Remove Photo")
                    {
                        var result = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (result)
                        {
                            if (intCreditCardId != 0)
                            {

                                // Same rewrite as the front removal, except the front photo is
                                // copied and the back name and path are blanked.
                                var creditItems = App.DACreditCardUtil.GetAllCreditCardDetailsById(intCreditCardId);
                                foreach (var item in creditItems)
                                {
                                        Model.CreditCard cred = new Model.CreditCard();
                                        cred.ID = item.ID;
                                        cred.FrontPhotoName = item.FrontPhotoName;
                                        cred.FrontPhotoPath = item.FrontPhotoPath;
                                        cred.BackPhotoName = "";
                                        cred.BackPhotoPath = "";
                                        cred.CardName = item.CardName;
                                        cred.BankName = item.BankName;
                                        cred.CardHolderName = item.CardHolderName;
                                        cred.CardNumber = item.CardNumber;
                                        cred.CardType = item.CardType;
                                        cred.ValidFrom = item.ValidFrom;
                                        cred.ValidThru = item.ValidThru;
                                        cred.PIN = item.PIN;
                                        cred.CVV = item.CVV;
                                        cred.Username = item.Username;
                                        cred.Password = item.Password;
                                        cred.TPassword = item.TPassword;
                                        cred.FSeqQn = item.FSeqQn;
                                        cred.FSeqAns = item.FSeqAns;
                                        cred.SSeqQn = item.SSeqQn;
                                        cred.SSeqAns = item.SSeqAns;
                                        cred.Limit = item.Limit;
                                        cred.CreatedDate = DateTime.Now;
                                        App.DACreditCardUtil.EditCreditCardItem(cred);
                                }
                            }
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            // The placeholder source restores the empty-slot state, so the next
                            // tap goes straight to choosing a photo again.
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

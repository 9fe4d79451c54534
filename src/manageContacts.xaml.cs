/*
 * Runs the add and edit contact page: it checks and stores the contact form and manages the
 * contact photo. The photo handlers keep the chosen picture's path and file name in strPath and
 * strPhotoName. updateContact copies them into the Contact record, and the save handler clears
 * them after a successful save. btnSave_Clicked checks for a duplicate name through
 * App.DAContactUtil before calling updateContact, which either edits the record with intContactId
 * or inserts a new one. isView decides whether a photo tap only opens a viewer or also offers
 * change and remove actions, and updateContact sets it to true once a record is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using XLabs.Forms.Controls;
using newDiary.Model;
using System.Collections.Generic;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace newDiary
{
    public partial class manageContacts : ContentPage
    {
        /// <summary>
        /// Builds a new Contact from the form and writes it through App.DAContactUtil. It returns
        /// false and writes nothing when the name or mobile number is blank after trimming.
        /// Optional text fields are stored trimmed or as empty strings, so none of them is left
        /// null. When isUpdateData is true, the record keyed by intContactId is edited; otherwise a
        /// new record is saved.
        /// </summary>
        protected bool updateContact(bool isUpdateData)
        {
            Contact newContact = new Contact();
            // With no photo chosen, both the photo name and the path fall back to
            // "contactIcon.jpg", the same file name the photo tap handler checks to tell that no
            // photo is set.
            if (!string.IsNullOrEmpty(strPhotoName))
            {
                newContact.ContactPhotoName = strPhotoName;
            }
            else
            {
                newContact.ContactPhotoName = "contactIcon.jpg";
            }
            if (!string.IsNullOrEmpty(strPath))
            {
                newContact.ContactPhotoPath = strPath;
            }
            else
            {
                newContact.ContactPhotoPath = "contactIcon.jpg";
            }
            // The name is required and is checked before the mobile number, so a form missing both
            // reports only the name.
            if (!string.IsNullOrEmpty(txtName.Text.Trim()))
            {
                newContact.Name = txtName.Text.Trim();
            }
            else
            {
                newContact.Name = "";
                ShowToastMessage.ShowMessage("Please enter name.");
                return false;
            }
            if (!string.IsNullOrEmpty(txtNickname.Text.Trim()))
            {
                newContact.NickName = txtNickname.Text.Trim();
            }
            else
            {
                newContact.NickName = "";
            }
            // The mobile number is the second required field; the home and work numbers may be
            // blank.
            if (!string.IsNullOrEmpty(txtPhoneMobile.Text.Trim()))
            {
                newContact.PhoneNumberMobile = txtPhoneMobile.Text.Trim();
            }
            else
            {
                newContact.PhoneNumberMobile = "";
                ShowToastMessage.ShowMessage("Please enter phone number.");
                return false;
            }
            if (!string.IsNullOrEmpty(txtPhoneHome.Text.Trim()))
            {
                newContact.PhoneNumberHome = txtPhoneHome.Text.Trim();
            }
            else
            {
                newContact.PhoneNumberHome = "";
            }
            if (!string.IsNullOrEmpty(txtPhoneWork.Text.Trim()))
            {
                newContact.PhoneNumberWork = txtPhoneWork.Text.Trim();
            }
            else
            {
                newContact.PhoneNumberWork = "";
            }
            if (!string.IsNullOrEmpty(txtWorkCompany.Text.Trim()))
            {
                newContact.WorkCompany = txtWorkCompany.Text.Trim();
            }
            else
            {
                newContact.WorkCompany = "";
            }
            if (!string.IsNullOrEmpty(txtWorkTitle.Text.Trim()))
            {
                newContact.WorkTitle = txtWorkTitle.Text.Trim();
            }
            else
            {
                newContact.WorkTitle = "";
            }
            // The picker dates are turned into text and parsed back into DateTime values for the
            // record.
            newContact.Birthday = Convert.ToDateTime(bDayDatePicker.Date.ToString());
            newContact.Anniversary = Convert.ToDateTime(aDayDatePicker.Date.ToString());
            if (!string.IsNullOrEmpty(txtEmailPersonal.Text.Trim()))
            {
                newContact.EmailPersonal = txtEmailPersonal.Text.Trim();
            }
            else
            {
                newContact.EmailPersonal = "";
            }
            if (!string.IsNullOrEmpty(txtEmailWork.Text.Trim()))
            {
                newContact.EmailWork = txtEmailWork.Text.Trim();
            }
            else
            {
                newContact.EmailWork = "";
            }
            if (!string.IsNullOrEmpty(txtEmailOther.Text.Trim()))
            {
                newContact.EmailOther = txtEmailOther.Text.Trim();
            }
            else
            {
                newContact.EmailOther = "";
            }
            if (!string.IsNullOrEmpty(txtIM1.Text.Trim()))
            {
                newContact.IMAIM = txtIM1.Text.Trim();
            }
            else
            {
                newContact.IMAIM = "";
            }
            if (!string.IsNullOrEmpty(txtIM2.Text.Trim()))
            {
                newContact.IMWindowsLive = txtIM2.Text.Trim();
            }
            else
            {
                newContact.IMWindowsLive = "";
            }
            if (!string.IsNullOrEmpty(txtAddressCurrent.Text.Trim()))
            {
                newContact.AddressCurrent = txtAddressCurrent.Text.Trim();
            }
            else
            {
                newContact.AddressCurrent = "";
            }
            if (!string.IsNullOrEmpty(txtAddressPermanent.Text.Trim()))
            {
                newContact.AddressPermanent = txtAddressPermanent.Text.Trim();
            }
            else
            {
                newContact.AddressPermanent = "";
            }
            if (!string.IsNullOrEmpty(txtAddressOffice.Text.Trim()))
            {
                newContact.AddressOffice = txtAddressOffice.Text.Trim();
            }
            else
            {
                newContact.AddressOffice = "";
            }
            if (!string.IsNullOrEmpty(txtWebsite.Text.Trim()))
            {
                newContact.Websites = txtWebsite.Text.Trim();
            }
            else
            {
                newContact.Websites = "";
            }
            if (!string.IsNullOrEmpty(txtNote.Text.Trim()))
            {
                newContact.Notes = txtNote.Text.Trim();
            }
            else
            {
                newContact.Notes = "";
            }

            // The ID is set only for edits, so EditContactItem knows which stored record to
            // replace; a new contact is saved without one.
            if (isUpdateData)
            {
                newContact.ID = intContactId;
                App.DAContactUtil.EditContactItem(newContact);
            }
            else
            {
                App.DAContactUtil.SaveContactItem(newContact);
            }
            // Once a record is written, the page counts as being in view mode, which changes what
            // a photo tap does.
            isView = true;
            return true;
        }
        /// <summary>
        /// Saves only while the toolbar item shows "saveIcon.png"; with any other icon the tap does
        /// nothing. The duplicate-name lookup runs before updateContact, so a clash is reported
        /// without writing anything.
        /// </summary>
        async void btnSave_Clicked(object sender, EventArgs e)
        {
            if ((string)tbSave.Icon == "saveIcon.png")
            {
                if (isUpdate)
                {
                    // The edit branch passes intContactId along with the name, while the add
                    // branch looks up by name alone; any row returned blocks the save.
                    List<Contact> conList = App.DAContactUtil.GetAllContactDetailsByNameExists(txtName.Text.Trim(), intContactId);
                    if (conList.Count > 0)
                    {
                        ShowToastMessage.ShowMessage("'" + txtName.Text.Trim() + "' already exists in contact list.");
                    }
                    else
                    {
                        if (updateContact(isUpdate))
                        {
                            ShowToastMessage.ShowMessage("'" + txtName.Text.Trim() + "' has been updated into contact list.");
                            // After a successful save, Contacts.contactfirst is raised and the
                            // photo fields are cleared before the page is popped, so stale photo
                            // state does not outlive the save.
                            Contacts.contactfirst = true;
                            strPath = string.Empty;
                            strPhotoName = string.Empty;
                            await Navigation.PopAsync(true);
                        }
                    }

                }
                else
                {
                    List<Contact> conList = App.DAContactUtil.GetAllContactDetailsByName(txtName.Text.Trim());
                    if (conList.Count > 0)
                    {
                        ShowToastMessage.ShowMessage("'" + txtName.Text.Trim() + "' already exists in contact list.");
                        // Only the add branch moves focus back to the name field after a
                        // duplicate.
                        txtName.Focus();
                    }
                    else
                    {
                        if (updateContact(isUpdate))
                        {
                            ShowToastMessage.ShowMessage("'" + txtName.Text.Trim() + "' has been added into contact list.");
                            Contacts.contactfirst = true;
                            strPath = string.Empty;
                            strPhotoName = string.Empty;
                            await Navigation.PopAsync(true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lets the user take or pick a photo and records it for the next save; this handler writes
        /// nothing to storage. Cancel, or dismissing the sheet, matches neither branch and leaves
        /// the current photo in place.
        /// </summary>
        protected async void OnTapUploadContactPhotoTapped(object sender, EventArgs e)
        {
            string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");
            if (actionPhoto == "Camera")
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }
                // The photo is taken at small size under a "Sample" directory with a GUID file
                // name, so repeated shots do not collide.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    Directory = "Sample",
                    Name = $"{Guid.NewGuid()}.jpg"
                });
                // A null file means the user backed out of the camera, and the earlier photo and
                // fields stay unchanged.
                if (file == null)
                    return;
                contactPhoto.Source = file.Path.ToString();
                strPath = file.Path.ToString();
                // The file name is the text after the last "/": "/data/Sample/ab12.jpg" gives
                // "ab12.jpg". For a path with no "/", LastIndexOf returns -1, so Substring(0)
                // keeps the whole string.
                strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
            }
            else if (actionPhoto == "Album")
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Small,
                    
                });

                // A null result means nothing was picked, so the earlier photo is kept.
                if (file == null)
                    return;

                contactPhoto.Source = file.Path.ToString();
                strPath = file.Path.ToString();
                strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
            }
        }

        /// <summary>
        /// Both image sources are cast to FileImageSource, which holds because they are set from
        /// file names or paths, and Xamarin.Forms turns a string into a file source. In view mode a
        /// tap only opens the stored photo in a popup. In edit mode it either starts choosing a
        /// picture or offers view, change and remove.
        /// </summary>
        protected async void OnTapContactPhotoTapped(object sender, EventArgs args)
        {
            FileImageSource fs = (FileImageSource)contactPhoto.Source;
            string strFileName = fs.File;
            FileImageSource vs = (FileImageSource)contactViewPhoto.Source;
            string strViewFileName = vs.File;
            if (isView)
            {
                // The placeholder has nothing worth viewing, so tapping it in view mode does
                // nothing.
                if (strViewFileName != "contactIcon.jpg")
                {
                    await Navigation.PushPopupAsync(new ViewPhoto(strViewFileName));
                }
            }
            else
            {
                // With only the placeholder shown there is nothing to view or remove, so the tap
                // goes straight to choosing a picture.
                if (strFileName == "contactIcon.jpg")
                {
                    uploadPic(contactPhoto);
                }
                else
                {
                    string actionPic = "";
                    if (isView)
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
                    }
                    else
                    {
                        actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");
                    }
                    // Choosing Cancel matches none of the branches and leaves the photo as it is.
                    if (actionPic == "Change Photo")
                    {
                        uploadPic(contactPhoto);
                    }
                    else if (actionPic == "View Photo")
                    {
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName));
                    }
                    else if (actionPic == "Remove Photo")
                    {
                        // Removal asks for confirmation first; "No" leaves both the record and the
                        // form untouched.
                        bool isRemove = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (isRemove)
                        {
                            // A nonzero intContactId means the contact already exists, so its
                            // stored photo name and path are cleared at once rather than at the
                            // next save. For a new contact only the form state is reset. The photo
                            // file itself is not deleted here.
                            if (intContactId != 0)
                            {
                                List<Contact> conList = App.DAContactUtil.GetAllContactDetailsById(intContactId);
                                Contact c = conList.FirstOrDefault();
                                c.ContactPhotoName = string.Empty;
                                c.ContactPhotoPath = string.Empty;
                                App.DAContactUtil.EditContactItem(c);
                            }
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            // Restoring the placeholder makes the next tap go straight to choosing
                            // a picture again, and clearing the fields makes the next save store
                            // the placeholder name.
                            contactPhoto.Source = "contactIcon.jpg";
                            strPath = string.Empty;
                            strPhotoName = string.Empty;
                        }
                    }
                }
            }
        }
    }
}

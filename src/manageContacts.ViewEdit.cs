/*
 * Fills the contact page's two modes from a Contact record and handles the photo picker and the
 * dial actions. viewContactData writes each non-empty field, trimmed, into read-only labels and
 * takes the labels and section layouts of empty fields out of mainViewStackLayout. getEditData
 * hides that view stack, shows mainEditStackLayout and copies the same fields into entries and
 * date pickers. Both set the shared isView flag, the floating button and the save toolbar icon, so
 * whichever of them ran last decides the mode. getEditData and uploadPic both write strPath and
 * strPhotoName, the photo path and file name kept alongside the image, and the tap handlers dial
 * the numbers that viewContactData put into the phone labels.
 */
using newDiary.Model;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Messaging;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    public partial class manageContacts : ContentPage
    {
        /// <summary>
        /// Puts the page into view mode and fills the view labels. A null or empty field is not
        /// just hidden: its header and value are removed from mainViewStackLayout.Children. Nothing
        /// in this method puts a removed element back, so it expects a view section that still
        /// holds all its rows. Each group first decides its section header from all of its fields
        /// together, then handles each field on its own.
        /// </summary>
        protected void viewContactData(Contact ct)
        { 
            // isView is set true here and false in getEditData, so it records which of the two
            // methods ran last.
            isView = true;
            fab.IsVisible = true;
            // An empty icon string leaves the save toolbar item with no icon in view mode;
            // getEditData sets saveIcon.png again.
            tbSave.Icon = "";
                      
            // A null or empty photo path falls back to the bundled contactIcon.jpg image, the same
            // default that getEditData uses.
            if (!string.IsNullOrEmpty(ct.ContactPhotoPath))
            {
                contactViewPhoto.Source = ct.ContactPhotoPath;
            }
            else
            {
                contactViewPhoto.Source = "contactIcon.jpg";
            }

            // Name is shown untrimmed, and its label is never removed, unlike the other text
            // fields.
            if (!string.IsNullOrEmpty(ct.Name))
            {
                lblViewName.Text = ct.Name;
            }
            else
            {
                lblViewName.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.NickName))
            {
                lblNickname.Text = ct.NickName.Trim();
                stackViewNicknameHeaderLayout.IsVisible = true;
                stackViewNicknameLayout.IsVisible = true;
            }
            else
            {
                // With no nickname, both the nickname header layout and its value layout leave the
                // parent stack rather than being hidden.
                lblNickname.Text = "";
                mainViewStackLayout.Children.Remove(stackViewNicknameHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewNicknameLayout);
            }

            // The phone section header is kept when at least one of the three numbers is set. For
            // example, with mobile empty, home empty and work set, the header stays and the checks
            // below remove only the mobile and home rows.
            if (string.IsNullOrEmpty(ct.PhoneNumberMobile) && string.IsNullOrEmpty(ct.PhoneNumberHome) && string.IsNullOrEmpty(ct.PhoneNumberWork))
            {
                stackViewPhoneHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewPhoneHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewPhoneLayout); 
            }
            else
            {
                stackViewPhoneHeaderLayout.IsVisible = true;
            }

            // Each number is then handled on its own: a set number is trimmed into its label, and
            // an empty one has both its header label and its value label removed, so no blank row
            // remains. The trimmed label text is what the PhoneMobile, PhoneHome and PhoneWork tap
            // handlers dial.
            if (!string.IsNullOrEmpty(ct.PhoneNumberMobile))
            {
                lblViewPhoneMobile.Text = ct.PhoneNumberMobile.Trim();
                lblViewPhoneMobileHeader.IsVisible = true;
            }
            else
            {
                lblViewPhoneMobile.Text = "";
                lblViewPhoneMobileHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewPhoneMobileHeader);
                mainViewStackLayout.Children.Remove(lblViewPhoneMobile);
            }

            if (!string.IsNullOrEmpty(ct.PhoneNumberHome))
            {
                lblViewPhoneHome.Text = ct.PhoneNumberHome.Trim();
                lblViewPhoneHomeHeader.IsVisible = true;
            }
            else
            {
                lblViewPhoneHome.Text = "";
                lblViewPhoneHomeHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewPhoneHomeHeader);
                mainViewStackLayout.Children.Remove(lblViewPhoneHome);
            }

            if (!string.IsNullOrEmpty(ct.PhoneNumberWork))
            {
                lblViewPhoneWork.Text = ct.PhoneNumberWork.Trim();
                lblViewPhoneWorkHeader.IsVisible = true;
            }
            else
            {
                lblViewPhoneWork.Text = "";
                lblViewPhoneWorkHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewPhoneWorkHeader);
                mainViewStackLayout.Children.Remove(lblViewPhoneWork);
            }

            // Company and title share one organisation header, which is kept if either of them is
            // set.
            if (string.IsNullOrEmpty(ct.WorkCompany) && string.IsNullOrEmpty(ct.WorkTitle))
            {
                stackViewOrganisationHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewOrganisationHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewOrganisationLayout);
            }
            else
            {
                stackViewOrganisationHeaderLayout.IsVisible = true;
            }

            if (!string.IsNullOrEmpty(ct.WorkCompany))
            {
                lblViewWorkCompany.Text = ct.WorkCompany.Trim();
                lblViewWorkCompanyHeader.IsVisible = true;
            }
            else
            {
                lblViewWorkCompany.Text = "";
                lblViewWorkCompanyHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewWorkCompanyHeader);
                mainViewStackLayout.Children.Remove(lblViewWorkCompany);
            }

            if (!string.IsNullOrEmpty(ct.WorkTitle))
            {
                lblViewWorkTitle.Text = ct.WorkTitle.Trim();
                lblViewWorkTitleHeader.IsVisible = true;
            }
            else
            {
                lblViewWorkTitle.Text = "";
                lblViewWorkTitleHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewWorkTitleHeader);
                mainViewStackLayout.Children.Remove(lblViewWorkTitle);
            }

            // Dates are always shown, with no empty check. The format dd-MMM-yyyy renders 5 March
            // 2021 as 05-Mar-2021, with the month abbreviation taken from the current culture.
            lblViewbDayDatePicker.Text = ct.Birthday.ToString("dd-MMM-yyyy");
            // The yyy specifier pads the year to at least three digits, so a four-digit year such
            // as 2021 prints the same as it would with yyyy.
            lblViewaDayDatePicker.Text = ct.Anniversary.ToString("dd-MMM-yyy");

            // Same pattern as the phones: the email header survives if any of the personal, work
            // or other addresses is set.
            if (string.IsNullOrEmpty(ct.EmailPersonal) && string.IsNullOrEmpty(ct.EmailWork) && string.IsNullOrEmpty(ct.EmailOther))
            {
                stackViewEmailHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewEmailHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewEmailLayout);
            }
            else
            {
                stackViewEmailHeaderLayout.IsVisible = true;
            }

            if (!string.IsNullOrEmpty(ct.EmailPersonal))
            {
                lblViewEmailPersonal.Text = ct.EmailPersonal.Trim();
                lblViewEmailPersonalHeader.IsVisible = true;
            }
            else
            {
                lblViewEmailPersonal.Text = "";
                lblViewEmailPersonalHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewEmailPersonalHeader);
                mainViewStackLayout.Children.Remove(lblViewEmailPersonal);
            }

            if (!string.IsNullOrEmpty(ct.EmailWork))
            {
                lblViewEmailWork.Text = ct.EmailWork.Trim();
                lblViewEmailWorkHedaer.IsVisible = true;
            }
            else
            {
                lblViewEmailWork.Text = "";
                lblViewEmailWorkHedaer.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewEmailWorkHedaer);
                mainViewStackLayout.Children.Remove(lblViewEmailWork);
            }

            if (!string.IsNullOrEmpty(ct.EmailOther))
            {
                lblViewEmailOther.Text = ct.EmailOther.Trim();
                lblVIewEmailOtherHeader.IsVisible = true;
            }
            else
            {
                lblViewEmailOther.Text = "";
                lblVIewEmailOtherHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblVIewEmailOtherHeader);
                mainViewStackLayout.Children.Remove(lblViewEmailOther);
            }

            // The two instant-messaging fields share one header; IMAIM feeds lblViewIM1 and
            // IMWindowsLive feeds lblViewIM2.
            if (string.IsNullOrEmpty(ct.IMAIM) && string.IsNullOrEmpty(ct.IMWindowsLive))
            {
                stackViewIMHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewIMHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewIMLayout);
            }
            else
            {
                stackViewIMHeaderLayout.IsVisible = true;
            }

            if (!string.IsNullOrEmpty(ct.IMAIM))
            {
                lblViewIM1.Text = ct.IMAIM.Trim();
                lblViewIM1Header.IsVisible = true;
            }
            else
            {
                lblViewIM1.Text = "";
                lblViewIM1Header.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewIM1Header);
                mainViewStackLayout.Children.Remove(lblViewIM1);
            }

            if (!string.IsNullOrEmpty(ct.IMWindowsLive))
            {
                lblViewIM2.Text = ct.IMWindowsLive.Trim();
                lblViewIM2Header.IsVisible = true;
            }
            else
            {
                lblViewIM2.Text = "";
                lblViewIM2Header.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewIM2Header);
                mainViewStackLayout.Children.Remove(lblViewIM2);
            }

            // The current, permanent and office addresses share one header, kept if any of the
            // three is set.
            if (string.IsNullOrEmpty(ct.AddressCurrent) && string.IsNullOrEmpty(ct.AddressPermanent) && string.IsNullOrEmpty(ct.AddressOffice))
            {
                stackViewAddressHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewAddressHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewAddressLayout);
            }
            else
            {
                stackViewAddressHeaderLayout.IsVisible = true;
            }

            if (!string.IsNullOrEmpty(ct.AddressCurrent))
            {
                lblViewAddressCurrent.Text = ct.AddressCurrent.Trim();
                lblViewAddressCurrentHeader.IsVisible = true;
            }
            else
            {
                lblViewAddressCurrent.Text = "";
                lblViewAddressCurrentHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewAddressCurrentHeader);
                mainViewStackLayout.Children.Remove(lblViewAddressCurrent);
            }

            if (!string.IsNullOrEmpty(ct.AddressPermanent))
            {
                lblViewAddressPermanent.Text = ct.AddressPermanent.Trim();
                lblViewAddressPermanentHeader.IsVisible = true;
            }
            else
            {
                lblViewAddressPermanent.Text = "";
                lblViewAddressPermanentHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewAddressPermanentHeader);
                mainViewStackLayout.Children.Remove(lblViewAddressPermanent);
            }

            if (!string.IsNullOrEmpty(ct.AddressOffice))
            {
                lblViewAddressOffice.Text = ct.AddressOffice.Trim();
                lblViewAddressOfficeHeader.IsVisible = true;
            }
            else
            {
                lblViewAddressOffice.Text = "";
                lblViewAddressOfficeHeader.IsVisible = false;
                mainViewStackLayout.Children.Remove(lblViewAddressOfficeHeader);
                mainViewStackLayout.Children.Remove(lblViewAddressOffice);
            }

            // Website and note are single-field sections, so one check keeps or removes the header
            // layout and the value layout together.
            if (!string.IsNullOrEmpty(ct.Websites))
            {
                lblViewWebsite.Text = ct.Websites.Trim();
                stackViewWebsiteHeaderLayout.IsVisible = true;
            }
            else
            {
                lblViewWebsite.Text = "";
                stackViewWebsiteHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewWebsiteHeaderLayout);
                mainViewStackLayout.Children.Remove(stackViewWebsiteLayout);
            }

            if (!string.IsNullOrEmpty(ct.Notes))
            {
                lblViewNote.Text = ct.Notes.Trim();
                stackViewNoteHeaderLayout.IsVisible = true;
            }
            else
            {
                lblViewNote.Text = "";
                stackViewNoteHeaderLayout.IsVisible = false;
                mainViewStackLayout.Children.Remove(stackViewNoteHeaderLayout);
                mainViewStackLayout.Children.Remove(stacViewkNoteLayout);
            }
        }

        /// <summary>
        /// Switches the page to edit mode by hiding the view stack and showing the edit stack, then
        /// loads the contact into the entries and date pickers. Every null or empty string becomes
        /// an empty string, so no entry is left holding null, and set values are trimmed except
        /// Name. Unlike viewContactData it removes nothing from the layout and only changes
        /// visibility and values, so calling it again leaves the same layout.
        /// </summary>
        protected void getEditData(Contact ct)
        {
            isView = false;
            fab.IsVisible = false;
            // saveIcon.png gives the save toolbar item back the icon that viewContactData cleared.
            tbSave.Icon = "saveIcon.png";

            mainViewStackLayout.IsVisible = false;
            mainEditStackLayout.IsVisible = true;
            // strPhotoName and strPath hold the current photo's file name and path. They start
            // from the stored contact here, and uploadPic replaces them when the user picks a new
            // image.
            if (!string.IsNullOrEmpty(ct.ContactPhotoName))
            {
                strPhotoName = ct.ContactPhotoName;
            }
            else { 
                strPhotoName = "";
            }
            // The edit image falls back to contactIcon.jpg while strPath stays empty, so the
            // default icon's name is never stored as the photo path.
            if (!string.IsNullOrEmpty(ct.ContactPhotoPath))
            {
                strPath = ct.ContactPhotoPath;
                contactPhoto.Source = ct.ContactPhotoPath;
            }else
            {
                strPath = "";
                contactPhoto.Source = "contactIcon.jpg";
            }
            if (!string.IsNullOrEmpty(ct.Name))
            {
                txtName.Text = ct.Name;
            }
            else
            {
                txtName.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.NickName))
            {
                txtNickname.Text = ct.NickName.Trim();
            }
            else
            {
                txtNickname.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.PhoneNumberMobile))
            {
                txtPhoneMobile.Text = ct.PhoneNumberMobile.Trim();
            }
            else
            {
                txtPhoneMobile.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.PhoneNumberHome))
            {
                txtPhoneHome.Text = ct.PhoneNumberHome.Trim();
            }
            else
            {
                txtPhoneHome.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.PhoneNumberWork))
            {
                txtPhoneWork.Text = ct.PhoneNumberWork.Trim();
            }
            else
            {
                txtPhoneWork.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.WorkCompany))
            {
                txtWorkCompany.Text = ct.WorkCompany.Trim();
            }
            else
            {
                txtWorkCompany.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.WorkTitle))
            {
                txtWorkTitle.Text = ct.WorkTitle.Trim();
            }
            else
            {
                txtWorkTitle.Text = "";
            }

            // The pickers take the stored dates directly, with no empty check.
            bDayDatePicker.Date = ct.Birthday;
            aDayDatePicker.Date = ct.Anniversary;

            if (!string.IsNullOrEmpty(ct.EmailPersonal))
            {
                txtEmailPersonal.Text = ct.EmailPersonal.Trim();
            }
            else
            {
                txtEmailPersonal.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.EmailWork))
            {
                txtEmailWork.Text = ct.EmailWork.Trim();
            }
            else
            {
                txtEmailWork.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.EmailOther))
            {
                txtEmailOther.Text = ct.EmailOther.Trim();
            }
            else
            {
                txtEmailOther.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.IMAIM))
            {
                txtIM1.Text = ct.IMAIM.Trim();
            }
            else
            {
                txtIM1.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.IMWindowsLive))
            {
                txtIM2.Text = ct.IMWindowsLive.Trim();
            }
            else
            {
                txtIM2.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.AddressCurrent))
            {
                txtAddressCurrent.Text = ct.AddressCurrent.Trim();
            }
            else
            {
                txtAddressCurrent.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.AddressPermanent))
            {
                txtAddressPermanent.Text = ct.AddressPermanent.Trim();
            }
            else
            {
                txtAddressPermanent.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.AddressOffice))
            {
                txtAddressOffice.Text = ct.AddressOffice.Trim();
            }
            else
            {
                txtAddressOffice.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.Websites))
            {
                txtWebsite.Text = ct.Websites.Trim();
            }
            else
            {
                txtWebsite.Text = "";
            }

            if (!string.IsNullOrEmpty(ct.Notes))
            {
                txtNote.Text = ct.Notes.Trim();
            }
            else
            {
                txtNote.Text = "";
            }

        }

        /// <summary>
        /// Asks the user for Camera or Album, gets a medium-size photo through the media plugin,
        /// shows it in img and records its path and file name in strPath and strPhotoName. Cancel,
        /// dismissing the sheet, an unsupported source or a capture that returns nothing all exit
        /// without touching img or either field. Because it is async void, control returns to the
        /// caller at the first await, before any photo is chosen.
        /// </summary>
        private async void uploadPic(Image img)
        {
            // The sheet returns the text of the tapped button, which the switch compares by exact
            // string; Cancel or any other result falls to the default case and changes nothing.
            string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");

            switch (actionPhoto)
            {
                case "Camera":
                    // Both checks must pass: a device whose camera cannot take photos through the
                    // plugin is treated the same as one with no camera.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                        return;
                    }

                    // A fresh GUID name gives every capture its own file in the Sample directory,
                    // so a new photo never overwrites an earlier contact's picture.
                    var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                        Directory = "Sample",
                        Name = Guid.NewGuid().ToString() + ".jpg"
                    });

                    // A null file means no photo came back, for example when the user backs out of
                    // the camera, so the earlier image and path stay in place.
                    if (file == null)
                        return;

                    img.Source = file.Path.ToString();
                    strPath = file.Path.ToString();
                    // The file name is the text after the last slash: /storage/Sample/ab12.jpg
                    // gives ab12.jpg. A path with no slash gives LastIndexOf -1, so Substring(0)
                    // keeps the whole path.
                    strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);

                    break;
                case "Album":
                    // The album branch checks only IsPickPhotoSupported before opening the picker.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                        return;
                    }

                    // Unlike the camera branch, no directory or file name is given here, so the
                    // path and name come from whatever file the plugin returns.
                    var file1 = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium
                    });

                    if (file1 == null)
                        return;

                    // Same bookkeeping as the camera branch: image source, full path, and the name
                    // after the last slash.
                    img.Source = file1.Path.ToString();
                    strPath = file1.Path.ToString();
                    strPhotoName = file1.Path.ToString().Substring(file1.Path.ToString().LastIndexOf("/") + 1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Dials the mobile number shown in view mode. The number comes from the label text,
        /// already trimmed by viewContactData, not from the Contact itself. When the device reports
        /// that it cannot make calls, the tap does nothing and shows no message.
        /// </summary>
        protected void PhoneMobile_OnTapTapped(Object sender, EventArgs args)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(lblViewPhoneMobile.Text.Trim());
        }

        /// <summary>
        /// Same as the mobile handler, but it dials the text of the home number label.
        /// </summary>
        protected void PhoneHome_OnTapTapped(Object sender, EventArgs args)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(lblViewPhoneHome.Text.Trim());
        }


        /// <summary>
        /// Same as the mobile handler, but it dials the text of the work number label.
        /// </summary>
        protected void PhoneWork_OnTapTapped(Object sender, EventArgs args)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(lblViewPhoneWork.Text.Trim());
        }
    }
}

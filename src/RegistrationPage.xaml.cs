/*
 * Runs one page that handles first-time registration, passcode entry on later launches, and
 * passcode reset through a secret answer. OnAppearing shows the registration or passcode panel
 * depending on whether any Registration is stored. getForgetData copies the stored name, photo,
 * passcode and secret answer into labels and static fields, which btnValidate_OnClicked and
 * btnUpdatePassword_OnClicked compare input against. getRandomExpression sets the two operands of
 * a multiplication check that both the registration and reset forms require. The photo handlers
 * write strPath and strPhotoName, which saveRegistrationData reads; being static, all these fields
 * are shared by every instance of the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using newDiary.Model;
using XLabs.Forms.Controls;
using Rg.Plugins.Popup.Extensions;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        /// <summary>
        /// Masks the passcode fields and both verification answer fields. It then creates the
        /// multiplication question before either submit button can parse strFirstNumber and
        /// strSecNumber, and loads any stored registration for the passcode and reset panels.
        /// </summary>
        public RegistrationPage()
        {
            InitializeComponent();
            txtPassword.IsPassword = true;
            txtConfirmPassword.IsPassword = true;
            txtVerification.IsPassword = true;
            txtEnterPassword.IsPassword = true;
            txtNewPassword.IsPassword = true;
            txtConfirmNewPassword.IsPassword = true;
            txtForgetVerification.IsPassword = true;
            getRandomExpression();
            getForgetData();
        }
        /// <summary>
        /// Full path of the chosen profile photo, or empty when none is chosen or it was removed;
        /// strPhotoName holds only the part after the last "/".
        /// </summary>
        public static string strPath = "";
        public static string strPhotoName = "";
        public static string strName = "";
        public static string strNumber = "";
        /// <summary>
        /// Filled by getForgetData from the stored record; btnValidate_OnClicked and
        /// btnUpdatePassword_OnClicked compare input against these after trimming both sides.
        /// </summary>
        public static string strOldPwd = "";
        public static string strSecretAnswer = "";
        public bool isUpdate = false;
        public bool isFav = false;
        public int intContactId;
        /// <summary>
        /// Operands of the verification question, kept as strings and parsed with Int32.Parse when
        /// an answer is checked.
        /// </summary>
        public static string strFirstNumber,strSecNumber;

        protected override void OnAppearing()
        {
            base.OnAppearing();


          
            // Any stored record counts as registered, so the passcode panel is shown instead of
            // the registration form; the content of the records is not checked here.
            List<Registration> lstAllRegistration = App.DARegUtil.GetAllRegistrationDetails();
            if (lstAllRegistration.Count > 0)
            {
                stackRegistration.IsVisible = false;
                stackPassword.IsVisible = true;
            }
            else
            {
                stackRegistration.IsVisible = true;
                stackPassword.IsVisible = false;
            }
            

        }

        /// <summary>
        /// Both sides are trimmed, so a stored "1234" accepts " 1234 ". On a match the app's root
        /// page is replaced by MasterPage; otherwise focus returns to the entry.
        /// </summary>
        private void btnValidate_OnClicked(object sender, EventArgs e)
        {
                if (txtEnterPassword.Text.Trim() == strOldPwd.Trim())
                {
                    Application.Current.MainPage = new MasterPage();

                }
                else
                {
                    ShowToastMessage.ShowMessage("Please enter valid Passcode.");
                    txtEnterPassword.Focus();
                }
        }

        /// <summary>
        /// DisplayActionSheet returns the text of the tapped button, so "Cancel" or dismissing the
        /// sheet matches no case and leaves the current photo and fields unchanged.
        /// </summary>
        protected async void OnTapUploadContactPhotoTapped(object sender, EventArgs e)
        {
            string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");

            switch (actionPhoto)
            {
                case "Camera":
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                        return;
                    }

                    // Each capture gets a new GUID-based ".jpg" name in the "Sample" directory, so
                    // earlier photos are not overwritten; a null result returns without touching
                    // the photo.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        Directory = "Sample",
                        Name =  Guid.NewGuid().ToString() + ".jpg"
                    });

                    if (file == null)
                        return;

                    contactPhoto.Source = file.Path.ToString();
                    strPath = file.Path.ToString();
                    // Takes everything after the last "/": "/data/Sample/ab12.jpg" gives
                    // "ab12.jpg". With no "/" at all, LastIndexOf gives -1, so the substring
                    // starts at 0 and the whole path is kept.
                    strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                    break;
                case "Album":

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                        return;
                    }
                    var file1 = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium
                    });
                    if (file1 == null)
                        return;


                    contactPhoto.Source = file1.Path.ToString();
                    strPath = file1.Path.ToString();
                    strPhotoName = file1.Path.ToString().Substring(file1.Path.ToString().LastIndexOf("/") + 1);
                    break;
            }
        }


        /// <summary>
        /// Repeats the camera/album selection of OnTapUploadContactPhotoTapped. Its callers do not
        /// await it, so they return before the user has picked anything.
        /// </summary>
        protected async void displayPic() {
            string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");

            switch (actionPhoto)
            {
                case "Camera":
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                        return;
                    }

                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        Directory = "Sample",
                        Name = Guid.NewGuid().ToString() + ".jpg"
                    });

                    if (file == null)
                        return;

                    contactPhoto.Source = file.Path.ToString();
                    strPath = file.Path.ToString();
                    strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
                    break;
                case "Album":

                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                        return;
                    }
                    var file1 = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium
                    });
                    if (file1 == null)
                        return;


                    contactPhoto.Source = file1.Path.ToString();
                    strPath = file1.Path.ToString();
                    strPhotoName = file1.Path.ToString().Substring(file1.Path.ToString().LastIndexOf("/") + 1);
                    break;
            }
        
        }

        /// <summary>
        /// The bundled placeholder "contactIcon.jpg" means no photo is set yet, so selection opens
        /// straight away. A real photo offers view, change or remove instead. A source that is not
        /// a FileImageSource leaves strFileName empty and therefore also gets the menu. The sender
        /// must be an Image or the cast throws.
        /// </summary>
        protected async void OnTapContactPhotoTapped(object sender, EventArgs args)
        {
            var image = (Image)sender;
            string strFileName = "";

            if (image.Source is FileImageSource)
            {
                var fileImage = (FileImageSource)image.Source;
                strFileName = fileImage.File;
            }
            if (strFileName == "contactIcon.jpg")
            {
                displayPic();
            }
            else
            {
                string actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");


                switch (actionPic)
                {
                    case "Change Photo":
                       displayPic();
                        break;

                    case "View Photo":
                        // Opens a popup over the page with the photo's file path.
                        await Navigation.PushPopupAsync(new ViewPhoto(strFileName), true);
                        break;

                    case "Remove Photo":
                        var answer = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");
                        if (answer)
                        {
                            ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");
                            // Restores the placeholder and clears the shared path and name, so
                            // saveRegistrationData stores empty photo fields.
                            contactPhoto.Source = "contactIcon.jpg";
                            strPath = "";
                            strPhotoName = "";
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Hides both other panels. It reloads the stored data so the secret question, name and
        /// answer match the current record before the user answers.
        /// </summary>
        protected void OnTapForgetpasswordTapped(object sender, EventArgs args)
        {
            stackRegistration.IsVisible = false;
            stackPassword.IsVisible = false;
            stackFogetPassword.IsVisible = true;
            getForgetData();
        }

        /// <summary>
        /// Stays on the page when validation fails, since saveRegistrationData has already shown
        /// the reason.
        /// </summary>
        private void btnSubmit_OnClicked(object sender, EventArgs e)
        {
            var status = saveRegistrationData();

            if (status)
            {
				Application.Current.MainPage = new MasterPage();
            }



        }

        private void btnUpdatePassword_OnClicked(object sender, EventArgs e)
        {
            // The expected product is computed first; the checks then run in order: secret answer,
            // non-empty new passcode, matching confirmation, verification. The first failure shows
            // its message and returns. For "7 X 3" the entry must be exactly "21".
            int answer = Int32.Parse(strFirstNumber) * Int32.Parse(strSecNumber);

            if (txtFogetAnswer.Text.Trim() != strSecretAnswer.Trim())
            {
                ShowToastMessage.ShowMessage("Please enter correct Secret Answer.");
                return;
            }
            else if (txtNewPassword.Text.Trim() == "")
            {
                ShowToastMessage.ShowMessage("Please enter New Passcode.");
                return;
            }
            else if (txtNewPassword.Text.Trim() != txtConfirmNewPassword.Text.Trim())
            {
                ShowToastMessage.ShowMessage("New Passcode and Confirm passcode does not match.");
                return;
            }
            else if(txtForgetVerification.Text.Trim() != answer.ToString().Trim())
            {
                ShowToastMessage.ShowMessage("The Answer which you have entererd is not correct.");
                return;
            }
            else
            {
                // Only the first stored record is changed, and only its Password. getForgetData
                // then runs again so strOldPwd holds the new passcode that the passcode panel will
                // check.
                List<Registration> lstAllRegistration = App.DARegUtil.GetAllRegistrationDetails();
                Registration objRegister = lstAllRegistration.FirstOrDefault();
                objRegister.Password = txtNewPassword.Text.Trim();
                App.DARegUtil.EditRegistrationItem(objRegister);
                ShowToastMessage.ShowMessage("New Passcode has been reset successfully.");
                stackFogetPassword.IsVisible = false;
                stackRegistration.IsVisible = false;
                stackPassword.IsVisible = true;
                getForgetData();
            }
        }


        /// <summary>
        /// Returns from the reset panel to the passcode panel without saving anything.
        /// </summary>
        private void btnBack_OnClicked(object sender, EventArgs e)
        {
            stackRegistration.IsVisible = false;
            stackPassword.IsVisible = true;
            stackFogetPassword.IsVisible = false;
        }

        /// <summary>
        /// Builds a Registration from the form and stops at the first failed check with a message
        /// and false, so nothing is saved unless every check passes. The photo is optional and
        /// becomes empty strings when none is set. Order: name, question, answer, passcode,
        /// confirmation, match, verification.
        /// </summary>
        private bool saveRegistrationData()
        {

            Registration objReg = new Registration();
            bool status = true;

            if (!string.IsNullOrEmpty(strPhotoName))
            {
                objReg.ProfilephotoName = strPhotoName;
            }
            else 
            {
                objReg.ProfilephotoName = "";
            }

            if (!string.IsNullOrEmpty(strPath))
            {
                objReg.ProfilephotoPath = strPath;
            }
            else
            {
                objReg.ProfilephotoPath = "";
            }

            if (!string.IsNullOrEmpty(txtName.Text))
            {
                objReg.FullName = txtName.Text.Trim();
            }
            else
            {
                objReg.FullName = "";
                status = false;
                ShowToastMessage.ShowMessage("Name cannot be Blank.");
                return false;
            }

            // The picker's first item "Select Secret Question" acts as a placeholder, and choosing
            // it counts as no selection.
            if (pkSelectQn.SelectedItem.ToString()!= "Select Secret Question")
            {
                objReg.SeqQn = pkSelectQn.SelectedItem.ToString();
            }
            else
            {
                objReg.SeqQn = "";
                status = false;
                ShowToastMessage.ShowMessage("Select Sequrity Question.");
                return false;
            }

            // Trim is applied to Text before the emptiness test, so answers or passcodes made only
            // of spaces are rejected.
            if (!string.IsNullOrEmpty(txtAnswer.Text.Trim()))
            {
                objReg.SeqAns = txtAnswer.Text.Trim();
            }
            else
            {
                objReg.SeqAns = "";
                status = false;
                ShowToastMessage.ShowMessage("Enter your Sequrity answer.");
                return false;
            }

            if (!string.IsNullOrEmpty(txtPassword.Text.Trim()))
            {
                objReg.Password = txtPassword.Text.Trim();
            }
            else
            {
                objReg.Password = "";
                status = false;
                ShowToastMessage.ShowMessage("Enter passcode.");
                return false;
            }

            // Checked on its own first, so an empty confirmation gets its own message before the
            // trimmed comparison with the passcode.
            if(string.IsNullOrEmpty(txtConfirmPassword.Text))
            {
                status = false;
                ShowToastMessage.ShowMessage("Enter your Confirm passcode.");
                return false;
            }

            if(txtPassword.Text.Trim() != txtConfirmPassword.Text.Trim())
            {
                status = false;
                ShowToastMessage.ShowMessage("Passcode and Confirm Passcode are not same.");
                return false;
            }

            if (string.IsNullOrEmpty(txtVerification.Text))
            {
                status = false;
                ShowToastMessage.ShowMessage("Enter correct answer.");
                return false;
            }
            // The answer is compared as text: for "9 X 4" the entry must trim to "36", so "036"
            // fails.
            int answer = Int32.Parse(strFirstNumber) * Int32.Parse(strSecNumber);
            if (txtVerification.Text.Trim() != answer.ToString().Trim())
            {
                status = false;
                ShowToastMessage.ShowMessage("The answer which you have entererd is not correct.");
                return false;
            }
            // After saving, the shared operands and photo fields are cleared so they do not carry
            // over to another use of the page.
            App.DARegUtil.SaveRegistrationItem(objReg);
            strFirstNumber = "";
            strSecNumber = "";
            strPhotoName = "";
            strPath = "";
            ShowToastMessage.ShowMessage("You have been been registered successfully.");
            status = true;
            return status;
        }


        /// <summary>
        /// Random.Next excludes its upper bound, so the first operand is 5 to 9 and the second 1 to
        /// 9, giving products from 5 (5 X 1) to 81 (9 X 9). Both panels get the same question, and
        /// both forms compare against the same two operands.
        /// </summary>
        private void getRandomExpression()
        {
            //create random class object  
            Random random = new Random();
            //now pass the minimum and maximum values to Next method  
            strFirstNumber = random.Next(5, 10).ToString();
            strSecNumber = random.Next(1, 10).ToString();
            lblVerification.Text = strFirstNumber + " X " + strSecNumber + " = ?";
            lblForgetVerification.Text = strFirstNumber + " X " + strSecNumber + " = ?";
            
        }

        /// <summary>
        /// Lets the user ask for a new question; it replaces the operands for both forms at once.
        /// </summary>
        protected void OnrefreshCaptchaTapped(object sender, EventArgs args)
        {
            getRandomExpression();
        }

        /// <summary>
        /// With no records nothing changes, so strOldPwd and strSecretAnswer keep their earlier
        /// values, which start empty. With several records each pass overwrites the labels and
        /// fields, so the last record wins.
        /// </summary>
        protected void getForgetData()
        {

            List<Registration> lstAllRegistration = App.DARegUtil.GetAllRegistrationDetails();
            if (lstAllRegistration.Count > 0)
            {
                foreach (var row in lstAllRegistration)
                {
                    lblForgetSelectQn.Text = "Secret Question:- "+row.SeqQn;
                    lblFullName.Text = row.FullName;
                    lblFogetFullName.Text = row.FullName;

                    // An empty stored path falls back to the placeholder image in both the
                    // passcode and reset panels.
                    if (!string.IsNullOrEmpty(row.ProfilephotoPath))
                    {
                        contactFogetPic.Source = row.ProfilephotoPath;
                        contactPic.Source = row.ProfilephotoPath;
                    }
                    else
                    {
                        contactFogetPic.Source = "contactIcon.jpg";
                        contactPic.Source = "contactIcon.jpg";
                    }
                    // These two fields are what btnValidate_OnClicked and
                    // btnUpdatePassword_OnClicked compare user input against.
                    strOldPwd = row.Password;
                    strSecretAnswer = row.SeqAns;
                }
            }

        }
    }
}

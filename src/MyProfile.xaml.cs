/*
 * Lets the user edit the stored registration in one of two modes: profile details (name and photo)
 * or passcode change. The constructor records the mode and draws a multiplication challenge.
 * OnAppearing loads the stored records into static fields and labels through getData, then shows
 * the matching panel. A photo picked in displayPic is only kept in strPath and strPhotoName until
 * a save method copies it into the record. Each save method validates its inputs in order, checks
 * the challenge answer, writes through App.DARegUtil and then clears the challenge numbers.
 */
using newDiary.Model;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyProfile : ContentPage
	{

		public bool isUpdate = false;
		public bool isFav = false;
		public int intContactId;
		/// <summary>
		/// These are static, so their values outlive a page instance; getData refills most of them
		/// each time the page appears.
		/// </summary>
		public static int intProfileId;
		public static string strNumber, strOldPwd, strSeqQn, strFirstNumber;
		public static string strPath = string.Empty, strPhotoName = string.Empty, strName = string.Empty, strStatus = string.Empty, strFogetAnswer = string.Empty;
		public static string strSecNumber = string.Empty;

		public MyProfile(string strStatusRequest)
		{
			InitializeComponent();

			// "P" selects the profile panel; any other value selects the passcode panel.
			strStatus = strStatusRequest;

			// The challenge is drawn here rather than in OnAppearing, so it stays the same until a
			// refresh tap or a new page.
			getRandomExpression();
		}

		/// <summary>
		/// This is async void, so callers continue before a photo is chosen. A picked photo only
		/// updates the image and the static path fields; nothing is stored until a save.
		/// </summary>
		protected async void displayPic()
		{
			string actionPhoto = await DisplayActionSheet("Select Photo", "Cancel", null, "Camera", "Album");

			if (actionPhoto == "Camera")
			{
				if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
				{
					await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
					return;
				}

				// A camera photo is written to the "Sample" directory under a fresh GUID name, at
				// medium size.
				var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
				{
					Directory = "Sample",
					Name = Guid.NewGuid().ToString() + ".jpg",
					PhotoSize = PhotoSize.Medium,
				});

				if (file == null)
					return;

				contactPhoto.Source = file.Path.ToString();
				strPath = file.Path.ToString();
				// The name is the text after the last "/"; for example, "/storage/Sample/abc.jpg"
				// gives "abc.jpg".
				strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);

			}else if (actionPhoto == "Album")
			{
				if (!CrossMedia.Current.IsPickPhotoSupported)
				{
					await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
					return;
				}
				var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
				{
					PhotoSize = PhotoSize.Medium,
				});


				if (file == null)
					return;

				contactPhoto.Source = file.Path.ToString();
				strPath = file.Path.ToString();
				strPhotoName = file.Path.ToString().Substring(file.Path.ToString().LastIndexOf("/") + 1);
			}
			
		}

		/// <summary>
		/// The tapped image's file name picks the flow. The placeholder "contactIcon.jpg" goes
		/// straight to photo selection. Any other source, including a non-file source that leaves
		/// the name empty, offers view, change or remove.
		/// </summary>
		protected async void OnTapContactPhotoTapped(object sender, EventArgs args)
		{
			Image imgTemp = (Image)sender;
			string strFileName = string.Empty;
			if (imgTemp.Source is FileImageSource)
			{
				FileImageSource fileImageSource = (FileImageSource)imgTemp.Source;
				strFileName = fileImageSource.File;
			}
			
			if(strFileName== "contactIcon.jpg")
			{
				displayPic();
			}else
			{
				string actionPic = await DisplayActionSheet("Select", "Cancel", null, "View Photo", "Change Photo", "Remove Photo");

				if (actionPic == "Change Photo")
				{
					displayPic();
				}
				else if (actionPic == "View Photo")
				{
					await Navigation.PushPopupAsync(new newDiary.ViewPhoto(strFileName), true);
				}else if (actionPic == "Remove Photo")
				{
					var action = await DisplayAlert("Confirm", "Are you sure to remove?", "Yes", "No");

					if (action)
					{
						// Unlike a change, a removal is written at once, clearing the photo on the
						// first stored registration.
						List<newDiary.Model.Registration> lstGetReg = App.DARegUtil.GetAllRegistrationDetails();

						Registration objReg = lstGetReg.FirstOrDefault();

						objReg.ProfilephotoName = string.Empty;
						objReg.ProfilephotoPath = string.Empty;

						App.DARegUtil.EditRegistrationItem(objReg);

                        newDiary.Model.ShowToastMessage.ShowMessage("Photo has been deleted succesfully.");

                        contactPhoto.Source = "contactIcon.jpg";
						strPath = string.Empty;
						strPhotoName = string.Empty;
					}
				}
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			getData();

			if (strStatus == "P")
			{
				stackRegistration.IsVisible = true;
				stackChangePassword.IsVisible = false;

			    this.Title = "Update My Profile";
			}
			else
			{
				stackRegistration.IsVisible = false;
				stackChangePassword.IsVisible = true;

				this.Title = "Update Passcode";
			}
		}

		/// <summary>
		/// The page is popped only when validation and storage succeed; on failure a toast explains
		/// why and the page stays.
		/// </summary>
		void btnSave_Clicked(object sender, EventArgs e)
		{
			if (strStatus == "P")
			{
				if (updateRegistrationData())
				{
					Navigation.PopAsync(true);
				}
			}
			else
			{
				if (updatePasswordData())
				{
					Navigation.PopAsync(true);
				}
			}
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure shows a toast and returns false. The
		/// order is: secret answer present and matching, old passcode matching the loaded one, new
		/// passcode present and equal to its confirmation, then the challenge.
		/// </summary>
		private bool updatePasswordData()
		{

			newDiary.Model.Registration objRegistration = new newDiary.Model.Registration();
			bool bolStatus = true;

			if (txtPwdAnswer.Text.Trim() == "")
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Please enter Secret Answer.");
				return false;
			}

			if (txtPwdAnswer.Text.Trim() != strFogetAnswer)
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Secret Answer is not correct.");
				return false;
			}

			if (txtOldPassword.Text.Trim() == "")
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Please enter Passcode.");
				return false;
			}
			if (txtOldPassword.Text.Trim() != strOldPwd)
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Old password is incorrect.");
				txtOldPassword.Focus();
				return false;
			}

			if (string.IsNullOrEmpty(txtNewPassword.Text.Trim()))
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Enter your New Passcode.");
				return false;
			}

			if (string.IsNullOrEmpty(txtConfirmNewPassword.Text))
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Enter your Confirm passcode.");
				return false;
			}



			if (txtNewPassword.Text.Trim() != txtConfirmNewPassword.Text.Trim())
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Passcode and Confirm Passcode are not same.");
				return false;

			}


			if (string.IsNullOrEmpty(txtPwdVerification.Text))
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Enter Answer.");
				return false;
			}


			// With 7 and 4 drawn, the expected answer is "28", compared as trimmed text.
			int intActual = int.Parse(strFirstNumber) * int.Parse(strSecNumber);

			if (txtPwdVerification.Text.Trim() != intActual.ToString().Trim())
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("The code which you have entererd is not correct.");
				return false;
			}
			// The other fields are copied from the values getData loaded, so only the passcode
			// changes. The record is written with SaveRegistrationItem, not EditRegistrationItem.
			objRegistration.ID = intProfileId;
			objRegistration.Password = txtNewPassword.Text.Trim();
			objRegistration.SeqQn = strSeqQn;
			objRegistration.SeqAns = strFogetAnswer;
			objRegistration.ProfilephotoName = strPhotoName;
			objRegistration.ProfilephotoPath = strPath;
			objRegistration.FullName = lblPwdFullName.Text;

			App.DARegUtil.SaveRegistrationItem(objRegistration);

			strFirstNumber = string.Empty;
			strSecNumber = string.Empty;

            newDiary.Model.ShowToastMessage.ShowMessage("New passcode been been updated successfully.");

            bolStatus = true;

			return bolStatus;
		}

		/// <summary>
		/// Empty photo fields become "", so an unset photo is saved as blank. The name is required
		/// before the challenge is checked.
		/// </summary>
		private bool updateRegistrationData()
		{

			newDiary.Model.Registration objRegistration = new newDiary.Model.Registration();
			bool bolStatus = true;

			if (!string.IsNullOrEmpty(strPhotoName))
			{
				objRegistration.ProfilephotoName = strPhotoName;
			}
			else
			{
				objRegistration.ProfilephotoName = "";
			}


			if (!string.IsNullOrEmpty(strPath))
			{
				objRegistration.ProfilephotoPath = strPath;
				
			}
			else
			{
				objRegistration.ProfilephotoPath =  "";
			}


			if (!string.IsNullOrEmpty(txtName.Text))
			{
				objRegistration.FullName = txtName.Text.Trim();
			}
			else
			{
				objRegistration.FullName = "";
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Name cannot be Blank.");
				return false;
			}

			if (string.IsNullOrEmpty(txtVerification.Text))
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("Enter correct answer.");
				return false;
			}


			int intActual = int.Parse(strFirstNumber) * int.Parse(strSecNumber);

			if (txtVerification.Text.Trim() != intActual.ToString().Trim())
			{
				bolStatus = false;
				newDiary.Model.ShowToastMessage.ShowMessage("The code which you have entererd is not correct.");
				return false;
			}

			objRegistration.ID = intProfileId;
			objRegistration.SeqQn = strSeqQn;
			objRegistration.SeqAns = strFogetAnswer;
			// The loaded passcode is carried over so the edit keeps the stored passcode.
			objRegistration.Password = strOldPwd;

			App.DARegUtil.EditRegistrationItem(objRegistration);

			// With the numbers cleared, getRandomExpression must run again before another check
			// can parse them.
			strFirstNumber = string.Empty;
			strSecNumber = string.Empty;

            newDiary.Model.ShowToastMessage.ShowMessage("Profile has been been updated successfully.");

            bolStatus = true;

			return bolStatus;
		}

		/// <summary>
		/// Next(5, 10) yields 5–9 and Next(1, 10) yields 1–9, so the answer ranges from 5 to 81.
		/// Both panels show the same expression, since both checks read the same static numbers.
		/// </summary>
		private void getRandomExpression()
		{
			Random rnd = new Random();
			strFirstNumber = rnd.Next(5, 10).ToString();
			strSecNumber = rnd.Next(1, 10).ToString();
			lblVerification.Text = strFirstNumber + " X " + strSecNumber + " = ?";
			lblPwdVerification.Text = strFirstNumber + " X " + strSecNumber + " = ?";

		}

		protected void OnrefreshCaptchaTapped(object sender, EventArgs args)
		{
			getRandomExpression();
		}

		protected void OnPwdrefreshCaptchaTapped(object sender, EventArgs args)
		{
			getRandomExpression();
		}

		/// <summary>
		/// Each record overwrites the shared fields, so with several records the last one wins. An
		/// empty list leaves the fields and labels as they were.
		/// </summary>
		protected void getData()
		{
			List<newDiary.Model.Registration> lstProfile = App.DARegUtil.GetAllRegistrationDetails();

			if (lstProfile.Count > 0)
			{
				foreach (newDiary.Model.Registration rs in lstProfile)
				{
					lblPwdSeqQn.Text = "Secret Question:- " + rs.SeqQn.ToString();
					txtName.Text = rs.FullName.ToString();
					lblPwdFullName.Text = rs.FullName.ToString();
					strOldPwd = rs.Password.ToString();
					strSeqQn = rs.SeqQn.ToString();
					strFogetAnswer = rs.SeqAns.ToString();
					intProfileId = rs.ID;

					// An empty photo path falls back to the placeholder image and clears the
					// static photo fields. A later save then stores no photo.
					if (!string.IsNullOrEmpty(rs.ProfilephotoPath))
					{
						strPhotoName = rs.ProfilephotoName.ToString();
						strPath = rs.ProfilephotoPath.ToString();

						contactPwdPic.Source = rs.ProfilephotoPath.ToString();
						contactPhoto.Source = rs.ProfilephotoPath.ToString();
					}
					else
					{
						strPhotoName = string.Empty ;
						strPath = string.Empty;
						contactPwdPic.Source = "contactIcon.jpg";
						contactPhoto.Source = "contactIcon.jpg";
					}
				}
			}
		}


		/// <summary>
		/// On success this replaces the app's root page with MasterPage instead of popping back.
		/// </summary>
		private void btnUpdateProfile_OnClicked(object sender, EventArgs eventArgs)
		{
			if (updateRegistrationData())
			{
				Application.Current.MainPage = new MasterPage();
			}
		}

		private void btnUpdatePassword_OnClicked(object sender, EventArgs e)
		{
			if (updatePasswordData())
			{
				Application.Current.MainPage = new MasterPage();
			}
		}

	}
}

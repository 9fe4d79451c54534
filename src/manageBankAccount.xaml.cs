using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace newDiary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class manageBankAccount : ContentPage
	{
		public bool isView = true;
		private readonly FloatingActionButtonView fab;
		public bool isUpdate, isFav;
		public int intBankAccountId;
		/// <summary>
		/// A null account opens the page in edit mode to add a new one. Otherwise it opens
		/// read-only, with an edit button.
		/// </summary>
		public manageBankAccount(newDiary.Model.BankAccount bank)
		{
			InitializeComponent();
			fab = new FloatingActionButtonView()
			{
				ImageName = "EditIcon.png",
				ColorNormal = Color.FromHex("ff3498db"),
				ColorPressed = Color.Black,
				ColorRipple = Color.FromHex("ff3498db"),
				Clicked = (object sender, EventArgs args) =>
				{
					isView = false;
					// The button only shows for a non-null account, so bank is never null here.
					getEditData(bank);
				}
			};

			var mainLayout = new AbsoluteLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			AbsoluteLayout.SetLayoutFlags(mainStackLayout,
					   AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(mainStackLayout,
					   new Rectangle(0f, 0f, 1f, 1f));
			mainLayout.Children.Add(mainStackLayout);

			AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
			AbsoluteLayout.SetLayoutBounds(fab,
					   new Rectangle(1f, 1f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			mainLayout.Children.Add(fab);

			// Main page content
			this.Content = mainLayout;

			if (bank != null)
			{
				isUpdate = true;
				intBankAccountId = bank.ID;
				fab.IsVisible = true;
				getViewData(bank);
			}
			else
			{
				isView = false;
				fab.IsVisible = false;
				isUpdate = false;
				intBankAccountId = 0;
			}
		}
		private void getViewData(newDiary.Model.BankAccount bank)
		{
			isView = true;
			fab.IsVisible = true;
			tbSave.Icon = "";
			txtBankName.IsVisible = false;
			lblViewBankName.IsVisible = true;
			// ToString is called on each stored field, so every field must be non-null or this
			// throws.
			lblViewBankName.Text = bank.BankName.ToString();
			txtAccountName.IsVisible = false;
			lblViewAccountName.IsVisible = true;
			lblViewAccountName.Text = bank.AccountName.ToString();
			txtAccountNumber.IsVisible = false;
			lblViewAccountNumber.IsVisible = true;
			lblViewAccountNumber.Text = bank.AccountNo.ToString();
			txtMobileNumber.IsVisible = false;
			lblViewMobileNumber.IsVisible = true;
			lblViewMobileNumber.Text = bank.MobileNumber.ToString();
			txtAccountBranch.IsVisible = false;
			lblViewAccountBranch.IsVisible = true;
			lblViewAccountBranch.Text = bank.AccountBranch.ToString();
			txtIFSC.IsVisible = false;
			lblViewIFSC.IsVisible = true;
			lblViewIFSC.Text = bank.IFSC.ToString();
			txtAccountType.IsVisible = false;
			lblViewAccountType.IsVisible = true;
			lblViewAccountType.Text = bank.AccountType.ToString();
		}
		private void getEditData(newDiary.Model.BankAccount bank)
		{
			isView = false;
			fab.IsVisible = false;
			tbSave.Icon = "saveIcon.png";
			txtBankName.IsVisible = true;
			lblViewBankName.IsVisible = false;
			// Same rule as in getViewData: every stored field must be non-null.
			txtBankName.Text = bank.BankName.ToString();
			txtAccountName.IsVisible = true;
			lblViewAccountName.IsVisible = false;
			txtAccountName.Text = bank.AccountName.ToString();
			txtAccountNumber.IsVisible = true;
			lblViewAccountNumber.IsVisible = false;
			txtAccountNumber.Text = bank.AccountNo.ToString();
			txtMobileNumber.IsVisible = true;
			lblViewMobileNumber.IsVisible = false;
			txtMobileNumber.Text = bank.MobileNumber.ToString();
			txtAccountBranch.IsVisible = true;
			lblViewAccountBranch.IsVisible = false;
			txtAccountBranch.Text = bank.AccountBranch.ToString();
			txtIFSC.IsVisible = true;
			lblViewIFSC.IsVisible = false;
			txtIFSC.Text = bank.IFSC.ToString();
			txtAccountType.IsVisible = true;
			lblViewAccountType.IsVisible = false;
			txtAccountType.Text = bank.AccountType.ToString();
		}

		protected bool updateBankAccount(bool isUpdateData)
		{
			newDiary.Model.BankAccount bankAccount = new newDiary.Model.BankAccount();
			// Only the bank name is required; it is also the value the duplicate check uses.
			if (string.IsNullOrEmpty(txtBankName.Text.Trim()))
			{
				newDiary.Model.ShowToastMessage.ShowMessage("Please enter Bank Name.");
				return false;
			}
			bankAccount.BankName = txtBankName.Text.Trim();
			bankAccount.AccountName = txtAccountName.Text.Trim();
			bankAccount.AccountNo = txtAccountNumber.Text.Trim();
			bankAccount.MobileNumber = txtMobileNumber.Text.Trim();
			bankAccount.AccountBranch = txtAccountBranch.Text.Trim();
			bankAccount.IFSC = txtIFSC.Text.Trim();
			bankAccount.AccountType = txtAccountType.Text.Trim();
			// CreatedDate is restamped on every edit, not kept from creation.
			bankAccount.CreatedDate = DateTime.Now;
			if (isUpdateData)
			{
				bankAccount.ID = intBankAccountId;
				App.DABankAccountUtil.EditBankAccountItem(bankAccount);
			}
			else
			{
				App.DABankAccountUtil.SaveBankAccountItem(bankAccount);
			}
			isView = true;
			return true;
		}

		/// <summary>
		/// Rejects a duplicate bank name before updateBankAccount runs. On success it sets
		/// BankAccount.bankfirst and returns to the previous page.
		/// </summary>
		async void btnSave_Clicked(object sender, EventArgs e)
		{
			if (isUpdate == true)
			{
				// This account's own ID is excluded, so saving without changing the name is not
				// reported as a duplicate.
				var lbankAccount = App.DABankAccountUtil.GetAllBankAccountDetailsByNameExists(txtBankName.Text.Trim(), intBankAccountId);
				if (lbankAccount.Count > 0)
				{
					newDiary.Model.ShowToastMessage.ShowMessage("'" + txtBankName.Text.Trim() + "' already exists.");
				}
				else
				{
					if (updateBankAccount(isUpdate))
					{
						newDiary.Model.ShowToastMessage.ShowMessage("'" + txtBankName.Text.Trim() + "' has been updated succesfully.");
						BankAccount.bankfirst = true;
						await Navigation.PopAsync(true);
					}
				}
			}
			else
			{
				var lbankAccount = App.DABankAccountUtil.GetAllBankAccountDetailsByName(txtBankName.Text.Trim());
				if (lbankAccount.Count > 0)
				{
					newDiary.Model.ShowToastMessage.ShowMessage("'" + txtBankName.Text.Trim() + "' already exists.");
				}
				else
				{
					if (updateBankAccount(isUpdate))
					{
						newDiary.Model.ShowToastMessage.ShowMessage("'" + txtBankName.Text.Trim() + "' has been saved succesfully.");
						BankAccount.bankfirst = true;
						await Navigation.PopAsync(true);
					}
				}
			}
		}
	}
}

/*
 * Shows one credit card record and lets the user add or change it. The constructor picks the mode.
 * With a card, the page opens read-only through getViewData and shows the floating edit button,
 * whose click calls getEditData; with null, it opens for a new card. On save, btnSave_Clicked
 * first rejects a name that the duplicate query finds. Then updateCreditCard validates the entries
 * and inserts or edits through App.DACreditCardUtil, after which the handler clears the pending
 * photo fields and pops the page. isUpdate, intCreditCardId and the four photo fields carry state
 * between these steps.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using newDiary.Model;

namespace newDiary
{
    public partial class ManagedCreditCard : ContentPage
    {
        private ToolbarItem tbSave;
        private StackLayout mainStackLayout, stackPhotoLayout, stackCardDetailsLayout;
        private Image frontPhoto, backPhoto;
        private Label lblFront, lblBack;
        /// <summary>
        /// Each card field has a caption here, an entry and a read-only value label below;
        /// showEntries shows either the entry or the value label of every pair.
        /// </summary>
        private Label lblCardName, lblBankName, lblCardHolderName, lblCardNumber, lblCardType, lblValidFrom, lblValidThru, lblPIN, lblCVV, lblUserName, lblPassword, lblTranPassword, lblFSeqQn, lblFAnswer, lblSSeqQn, lblSAnswer, lblLimit;
        private Entry txtCardName, txtBankName, txtCardHolderName, txtCardNumber, txtCardType, txtValidFrom, txtValidThru, txtPIN, txtCVV, txtUserName, txtPassword, txtTranPassword, txtFSeqQn, txtFAnswer, txtSSeqQn, txtSAnswer, txtLimit;
        private Label lblViewCardName, lblViewBankName, lblViewCardHolderName, lblViewCardNumber, lblViewCardType, lblViewValidFrom, lblViewValidThru, lblViewPIN, lblViewCVV, lblViewUserName, lblViewPassword, lblViewTranPassword, lblViewFSeqQn, lblViewFAnswer, lblViewSSeqQn, lblViewSAnswer, lblViewLimit;

        /// <summary>
        /// Edit button that floats in the bottom-right corner; it is visible only while an existing
        /// card is shown read-only.
        /// </summary>
        private readonly FloatingActionButtonView fab;
        /// <summary>
        /// True when the page was opened with an existing card; it picks Edit over Save, and the
        /// duplicate query that also takes intCreditCardId.
        /// </summary>
        public bool isUpdate = false;
        /// <summary>
        /// ID of the card being changed, or 0 for a new one; it is copied into the record only on
        /// update.
        /// </summary>
        public int intCreditCardId;
        /// <summary>
        /// Pending photo paths and names that updateCreditCard writes into the record, with a null
        /// stored as an empty string; they are cleared after a successful save.
        /// </summary>
        public string strFrontPath = string.Empty;
        public string strFrontPhotoName = string.Empty;
        public string strBackPath = string.Empty;
        public string strBackPhotoName = string.Empty;
        public bool isView = true;

        public ManagedCreditCard(Model.CreditCard credit)
        {
            InitializeComponent();

            // The click handler captures the constructor's credit argument, so edit mode is always
            // filled from that same object.
            fab = new FloatingActionButtonView
            {
                ImageName = "EditIcon.png",
                ColorNormal = Color.FromHex("ff3498db"),
                ColorPressed = Color.Black,
                ColorRipple = Color.FromHex("ff3498db"),
                Clicked = (sender, args) =>
                {
                    isView = false;
                    getEditData(credit);
                }
            };

            AbsoluteLayout abs = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            AbsoluteLayout.SetLayoutFlags(mainStackLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(mainStackLayout, new Rectangle(0, 0, 1, 1));
            abs.Children.Add(mainStackLayout);

            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            // With PositionProportional, x = (page width - button width) * 1, and likewise for y,
            // so (1, 1) puts the button flush in the bottom-right corner at its own size.
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1f, 1f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            abs.Children.Add(fab);

            this.Content = abs;

            // An existing card opens read-only; a new one opens straight into editing, with no
            // edit button and ID 0.
            if (credit != null)
            {
                isUpdate = true;
                intCreditCardId = credit.ID;
                fab.IsVisible = true;
                getViewData(credit);
            }
            else
            {
                isView = false;
                fab.IsVisible = false;
                isUpdate = false;
                intCreditCardId = 0;
            }
        }

        /// <summary>
        /// Shows the stored photos, or the placeholder where a path is empty.
        /// </summary>
        private void showPhotos(Model.CreditCard credit)
        {
            // Only an exactly empty path picks the placeholder image.
            frontPhoto.Source = credit.FrontPhotoPath == "" ? "cardImage.png" : credit.FrontPhotoPath;
            backPhoto.Source = credit.BackPhotoPath == "" ? "cardImage.png" : credit.BackPhotoPath;
        }

        /// <summary>
        /// Each row shows either its entry (edit mode) or its value label (view mode).
        /// </summary>
        private void showEntries(bool isEdit)
        {
            // Both arrays list the 17 fields in the same order, so each entry is shown exactly
            // when its value label is hidden.
            foreach (var entry in new[] { txtCardName, txtBankName, txtCardHolderName, txtCardNumber, txtCardType, txtValidFrom, txtValidThru, txtPIN, txtCVV, txtUserName, txtPassword, txtTranPassword, txtFSeqQn, txtFAnswer, txtSSeqQn, txtSAnswer, txtLimit })
                entry.IsVisible = isEdit;
            foreach (var label in new[] { lblViewCardName, lblViewBankName, lblViewCardHolderName, lblViewCardNumber, lblViewCardType, lblViewValidFrom, lblViewValidThru, lblViewPIN, lblViewCVV, lblViewUserName, lblViewPassword, lblViewTranPassword, lblViewFSeqQn, lblViewFAnswer, lblViewSSeqQn, lblViewSAnswer, lblViewLimit })
                label.IsVisible = !isEdit;
        }

        /// <summary>
        /// Switches to read-only mode: the edit button is shown, the save icon is cleared, and the
        /// photos and value labels are filled from the card.
        /// </summary>
        private void getViewData(Model.CreditCard credit)
        {
            isView = true;
            fab.IsVisible = true;
            tbSave.Icon = "";
            showPhotos(credit);
            showEntries(false);
            lblViewCardName.Text = credit.CardName;
            lblViewBankName.Text = credit.BankName;
            lblViewCardHolderName.Text = credit.CardHolderName;
            lblViewCardNumber.Text = credit.CardNumber;
            lblViewCardType.Text = credit.CardType;
            lblViewValidFrom.Text = credit.ValidFrom;
            lblViewValidThru.Text = credit.ValidThru;
            lblViewPIN.Text = credit.PIN;
            lblViewCVV.Text = credit.CVV;
            lblViewUserName.Text = credit.Username;
            lblViewPassword.Text = credit.Password;
            lblViewTranPassword.Text = credit.TPassword;
            lblViewFSeqQn.Text = credit.FSeqQn;
            lblViewFAnswer.Text = credit.FSeqAns;
            lblViewSSeqQn.Text = credit.SSeqQn;
            lblViewSAnswer.Text = credit.SSeqAns;
            lblViewLimit.Text = credit.Limit;
        }

        /// <summary>
        /// Switches to edit mode: the edit button is hidden, the save icon is set, and the entries
        /// and pending photo fields are filled from the card.
        /// </summary>
        private void getEditData(Model.CreditCard credit)
        {
            isView = false;
            fab.IsVisible = false;
            tbSave.Icon = "saveIcon.png";
            showPhotos(credit);
            // The stored photos stay with the card unless they are changed or removed here.
            strFrontPath = credit.FrontPhotoPath;
            strFrontPhotoName = credit.FrontPhotoName;
            strBackPath = credit.BackPhotoPath;
            strBackPhotoName = credit.BackPhotoName;
            showEntries(true);
            txtCardName.Text = credit.CardName;
            txtBankName.Text = credit.BankName;
            txtCardHolderName.Text = credit.CardHolderName;
            txtCardNumber.Text = credit.CardNumber;
            txtCardType.Text = credit.CardType;
            txtValidFrom.Text = credit.ValidFrom;
            txtValidThru.Text = credit.ValidThru;
            txtPIN.Text = credit.PIN;
            txtCVV.Text = credit.CVV;
            txtUserName.Text = credit.Username;
            txtPassword.Text = credit.Password;
            txtTranPassword.Text = credit.TPassword;
            txtFSeqQn.Text = credit.FSeqQn;
            txtFAnswer.Text = credit.FSeqAns;
            txtSSeqQn.Text = credit.SSeqQn;
            txtSAnswer.Text = credit.SSeqAns;
            txtLimit.Text = credit.Limit;
        }

        /// <summary>
        /// Rebuilds the record from the entries and the pending photo fields. Returns false,
        /// without writing anything, when the card name is blank or Valid Thru is not valid.
        /// </summary>
        protected bool updateCreditCard(bool isUpdateData)
        {
            Model.CreditCard credit = new Model.CreditCard();
            if (string.IsNullOrEmpty(txtCardName.Text.Trim()))
            {
                ShowToastMessage.ShowMessage("Please enter Cardname.");
                return false;
            }
            // An empty Valid Thru skips ManagedDebitCard.validThru and is saved as empty; any
            // other trimmed text must pass it.
            if (!string.IsNullOrEmpty(txtValidThru.Text.Trim()) && !ManagedDebitCard.validThru(txtValidThru.Text.Trim()))
            {
                ShowToastMessage.ShowMessage("'" + txtValidThru.Text.Trim() + "' is not a valid Thru.");
                return false;
            }
            credit.FrontPhotoName = strFrontPhotoName ?? "";
            credit.FrontPhotoPath = strFrontPath ?? "";
            credit.BackPhotoName = strBackPhotoName ?? "";
            credit.BackPhotoPath = strBackPath ?? "";
            credit.CardName = txtCardName.Text.Trim();
            credit.BankName = txtBankName.Text.Trim();
            credit.CardHolderName = txtCardHolderName.Text.Trim();
            credit.CardNumber = txtCardNumber.Text.Trim();
            credit.CardType = txtCardType.Text.Trim();
            credit.ValidFrom = txtValidFrom.Text.Trim();
            credit.ValidThru = txtValidThru.Text.Trim();
            credit.PIN = txtPIN.Text.Trim();
            credit.CVV = txtCVV.Text.Trim();
            credit.Username = txtUserName.Text.Trim();
            credit.Password = txtPassword.Text.Trim();
            credit.TPassword = txtTranPassword.Text.Trim();
            credit.FSeqQn = txtFSeqQn.Text.Trim();
            credit.FSeqAns = txtFAnswer.Text.Trim();
            credit.SSeqQn = txtSSeqQn.Text.Trim();
            credit.SSeqAns = txtSAnswer.Text.Trim();
            credit.Limit = txtLimit.Text.Trim();
            // CreatedDate is reset to now on every save, edits included, so it holds the time of
            // the latest save.
            credit.CreatedDate = DateTime.Now;
            // An update reuses the card's ID so the edit applies to that record; a new record goes
            // to Save with its ID left unset.
            if (isUpdateData)
            {
                credit.ID = intCreditCardId;
                App.DACreditCardUtil.EditCreditCardItem(credit);
            }
            else
            {
                App.DACreditCardUtil.SaveCreditCardItem(credit);
            }
            isView = true;
            return true;
        }

        /// <summary>
        /// Save handler; its duplicate-name check runs before updateCreditCard's blank-name and
        /// Valid Thru checks.
        /// </summary>
        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // In update mode the query also gets intCreditCardId. Any card it returns counts as a
            // clash: one row back for the typed name stops the save with a toast.
            List<Model.CreditCard> lcredit = isUpdate
                ? App.DACreditCardUtil.GetAllCreditCardDetailsByNameExists(txtCardName.Text.Trim(), intCreditCardId)
                : App.DACreditCardUtil.GetAllCreditCardDetailsByName(txtCardName.Text.Trim());
            if (lcredit.Count > 0)
            {
                ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + "' already exists in Credit Card.");
                return;
            }
            // On false, updateCreditCard has already shown its own toast, and the page stays open
            // for correction.
            if (updateCreditCard(isUpdate))
            {
                ShowToastMessage.ShowMessage("'" + txtCardName.Text.Trim() + (isUpdate ? "' has been updated succesfully." : "' has been saved succesfully."));
                CreditCard.first = true;
                // The pending photo fields are cleared only after a successful save; a failed save
                // keeps them for another try.
                strFrontPath = String.Empty;
                strFrontPhotoName = String.Empty;
                strBackPath = String.Empty;
                strBackPhotoName = String.Empty;
                await Navigation.PopAsync(true);
            }
        }
    }
}

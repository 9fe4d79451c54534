/*
 * Builds the credit-card page in code: a save toolbar button, a gray strip with two tappable card
 * photos and captions, and a scrolling 17-row form. Each form row puts a gray caption in the
 * 120-wide column, and an Entry plus a hidden Label together in the star column, so one cell can
 * show either an edit box or a read-only value. Every control is registered in the page's name
 * scope under its field name. The photo helpers only position controls, while the form helpers
 * also add them to the grid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using newDiary.Model;

namespace newDiary {
	public partial class ManagedCreditCard : ContentPage {
		/// <summary>
		/// The 50-unit rows are made for field indexes 0 through 16, so a new field needs a higher
		/// loop bound.
		/// </summary>
		private void InitializeComponent() {
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);

			Title = "Credit Card";

			tbSave = new ToolbarItem();
			tbSave.Icon = "saveIcon.png";
			tbSave.Priority = 0;
			tbSave.Clicked += btnSave_Clicked;
			ToolbarItems.Add(tbSave);
			nameScope.RegisterName("tbSave", tbSave);

			mainStackLayout = new StackLayout();
			mainStackLayout.Padding = new Thickness(5, 10, 5, 0);
			nameScope.RegisterName("mainStackLayout", mainStackLayout);

			stackPhotoLayout = new StackLayout();
			stackPhotoLayout.Padding = new Thickness(5, 0, 5, 5);
			stackPhotoLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
			stackPhotoLayout.BackgroundColor = Color.LightGray;
			nameScope.RegisterName("stackPhotoLayout", stackPhotoLayout);

			Grid photoGrid = new Grid();
			photoGrid.VerticalOptions = LayoutOptions.Fill;
			photoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
			photoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			photoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
			photoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });

			frontPhoto = CreatePhoto(0);
			TapGestureRecognizer frontTap = new TapGestureRecognizer();
			frontTap.Tapped += OnTapfrontPhotoTapped;
			frontPhoto.GestureRecognizers.Add(frontTap);
			photoGrid.Children.Add(frontPhoto);
			nameScope.RegisterName("frontPhoto", frontPhoto);

			backPhoto = CreatePhoto(1);
			TapGestureRecognizer backTap = new TapGestureRecognizer();
			backTap.Tapped += OnTapbackPhotoTapped;
			backPhoto.GestureRecognizers.Add(backTap);
			photoGrid.Children.Add(backPhoto);
			nameScope.RegisterName("backPhoto", backPhoto);

			lblFront = CreatePhotoCaption("Front View", 0);
			photoGrid.Children.Add(lblFront);
			nameScope.RegisterName("lblFront", lblFront);

			lblBack = CreatePhotoCaption("Back View", 1);
			photoGrid.Children.Add(lblBack);
			nameScope.RegisterName("lblBack", lblBack);

			stackPhotoLayout.Children.Add(photoGrid);
			mainStackLayout.Children.Add(stackPhotoLayout);

			ScrollView mainScrollView = new ScrollView();

			stackCardDetailsLayout = new StackLayout();
			stackCardDetailsLayout.Padding = new Thickness(5, 0, 5, 0);
			nameScope.RegisterName("stackCardDetailsLayout", stackCardDetailsLayout);

			Grid contentGrids = new Grid();
			contentGrids.VerticalOptions = LayoutOptions.Fill;
			for (int row = 0; row < 17; row++) {
				contentGrids.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			}
			contentGrids.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
			contentGrids.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			lblCardName = AddCaption(contentGrids, "Card Name", 0);
			txtCardName = AddEntry(contentGrids, "Card Name", Keyboard.Text, 0, MaxLength(20));
			lblViewCardName = AddValue(contentGrids, 0);
			nameScope.RegisterName("lblCardName", lblCardName);
			nameScope.RegisterName("txtCardName", txtCardName);
			nameScope.RegisterName("lblViewCardName", lblViewCardName);

			lblBankName = AddCaption(contentGrids, "Bank Name", 1);
			txtBankName = AddEntry(contentGrids, "Bankname", Keyboard.Text, 1, MaxLength(30));
			lblViewBankName = AddValue(contentGrids, 1);
			nameScope.RegisterName("lblBankName", lblBankName);
			nameScope.RegisterName("txtBankName", txtBankName);
			nameScope.RegisterName("lblViewBankName", lblViewBankName);

			lblCardHolderName = AddCaption(contentGrids, "Card Holder", 2);
			txtCardHolderName = AddEntry(contentGrids, "Card Holder Name", Keyboard.Text, 2, MaxLength(60));
			lblViewCardHolderName = AddValue(contentGrids, 2);
			nameScope.RegisterName("lblCardHolderName", lblCardHolderName);
			nameScope.RegisterName("txtCardHolderName", txtCardHolderName);
			nameScope.RegisterName("lblViewCardHolderName", lblViewCardHolderName);

			lblCardNumber = AddCaption(contentGrids, "Card Number", 3);
			txtCardNumber = AddEntry(contentGrids, "Card Number", Keyboard.Numeric, 3, new NumericValidationBehavior(), MaxLength(20));
			lblViewCardNumber = AddValue(contentGrids, 3);
			nameScope.RegisterName("lblCardNumber", lblCardNumber);
			nameScope.RegisterName("txtCardNumber", txtCardNumber);
			nameScope.RegisterName("lblViewCardNumber", lblViewCardNumber);

			lblCardType = AddCaption(contentGrids, "Card Type", 4);
			txtCardType = AddEntry(contentGrids, "Card Type", Keyboard.Text, 4, MaxLength(15));
			lblViewCardType = AddValue(contentGrids, 4);
			nameScope.RegisterName("lblCardType", lblCardType);
			nameScope.RegisterName("txtCardType", txtCardType);
			nameScope.RegisterName("lblViewCardType", lblViewCardType);

			lblValidFrom = AddCaption(contentGrids, "Valid From", 5);
			txtValidFrom = AddEntry(contentGrids, "Month/Year", Keyboard.Default, 5, MaxLength(5));
			lblViewValidFrom = AddValue(contentGrids, 5);
			nameScope.RegisterName("lblValidFrom", lblValidFrom);
			nameScope.RegisterName("txtValidFrom", txtValidFrom);
			nameScope.RegisterName("lblViewValidFrom", lblViewValidFrom);

			lblValidThru = AddCaption(contentGrids, "Valid Thru", 6);
			txtValidThru = AddEntry(contentGrids, "Month/Year", Keyboard.Default, 6, MaxLength(5));
			lblViewValidThru = AddValue(contentGrids, 6);
			nameScope.RegisterName("lblValidThru", lblValidThru);
			nameScope.RegisterName("txtValidThru", txtValidThru);
			nameScope.RegisterName("lblViewValidThru", lblViewValidThru);

			lblPIN = AddCaption(contentGrids, "PIN", 7);
			txtPIN = AddEntry(contentGrids, "PIN", Keyboard.Numeric, 7, new NumericValidationBehavior(), MaxLength(6));
			lblViewPIN = AddValue(contentGrids, 7);
			nameScope.RegisterName("lblPIN", lblPIN);
			nameScope.RegisterName("txtPIN", txtPIN);
			nameScope.RegisterName("lblViewPIN", lblViewPIN);

			lblCVV = AddCaption(contentGrids, "CVV", 8);
			txtCVV = AddEntry(contentGrids, "CVV", Keyboard.Numeric, 8, new NumericValidationBehavior(), MaxLength(3));
			txtCVV.IsPassword = true;
			lblViewCVV = AddValue(contentGrids, 8);
			nameScope.RegisterName("lblCVV", lblCVV);
			nameScope.RegisterName("txtCVV", txtCVV);
			nameScope.RegisterName("lblViewCVV", lblViewCVV);

			lblUserName = AddCaption(contentGrids, "Username", 9);
			txtUserName = AddEntry(contentGrids, "Username", Keyboard.Text, 9, MaxLength(30));
			lblViewUserName = AddValue(contentGrids, 9);
			nameScope.RegisterName("lblUserName", lblUserName);
			nameScope.RegisterName("txtUserName", txtUserName);
			nameScope.RegisterName("lblViewUserName", lblViewUserName);

			lblPassword = AddCaption(contentGrids, "Primary Password", 10);
			txtPassword = AddEntry(contentGrids, "Primary Password", Keyboard.Text, 10, MaxLength(30));
			lblViewPassword = AddValue(contentGrids, 10);
			nameScope.RegisterName("lblPassword", lblPassword);
			nameScope.RegisterName("txtPassword", txtPassword);
			nameScope.RegisterName("lblViewPassword", lblViewPassword);

			lblTranPassword = AddCaption(contentGrids, "Tran Password", 11);
			txtTranPassword = AddEntry(contentGrids, "Tran Password", Keyboard.Text, 11, MaxLength(30));
			lblViewTranPassword = AddValue(contentGrids, 11);
			nameScope.RegisterName("lblTranPassword", lblTranPassword);
			nameScope.RegisterName("txtTranPassword", txtTranPassword);
			nameScope.RegisterName("lblViewTranPassword", lblViewTranPassword);

			lblFSeqQn = AddCaption(contentGrids, "security Question", 12);
			txtFSeqQn = AddEntry(contentGrids, "security Question", Keyboard.Text, 12, MaxLength(60));
			lblViewFSeqQn = AddValue(contentGrids, 12);
			nameScope.RegisterName("lblFSeqQn", lblFSeqQn);
			nameScope.RegisterName("txtFSeqQn", txtFSeqQn);
			nameScope.RegisterName("lblViewFSeqQn", lblViewFSeqQn);

			lblFAnswer = AddCaption(contentGrids, "Answer", 13);
			txtFAnswer = AddEntry(contentGrids, "Answer", Keyboard.Text, 13, MaxLength(40));
			lblViewFAnswer = AddValue(contentGrids, 13);
			nameScope.RegisterName("lblFAnswer", lblFAnswer);
			nameScope.RegisterName("txtFAnswer", txtFAnswer);
			nameScope.RegisterName("lblViewFAnswer", lblViewFAnswer);

			lblSSeqQn = AddCaption(contentGrids, "security Question", 14);
			txtSSeqQn = AddEntry(contentGrids, "security Question", Keyboard.Text, 14, MaxLength(60));
			lblViewSSeqQn = AddValue(contentGrids, 14);
			nameScope.RegisterName("lblSSeqQn", lblSSeqQn);
			nameScope.RegisterName("txtSSeqQn", txtSSeqQn);
			nameScope.RegisterName("lblViewSSeqQn", lblViewSSeqQn);

			lblSAnswer = AddCaption(contentGrids, "Answer", 15);
			txtSAnswer = AddEntry(contentGrids, "Answer", Keyboard.Text, 15, MaxLength(40));
			lblViewSAnswer = AddValue(contentGrids, 15);
			nameScope.RegisterName("lblSAnswer", lblSAnswer);
			nameScope.RegisterName("txtSAnswer", txtSAnswer);
			nameScope.RegisterName("lblViewSAnswer", lblViewSAnswer);

			lblLimit = AddCaption(contentGrids, "Limit", 16);
			txtLimit = AddEntry(contentGrids, "Limit", Keyboard.Numeric, 16, new NumericValidationBehavior(), MaxLength(10));
			lblViewLimit = AddValue(contentGrids, 16);
			nameScope.RegisterName("lblLimit", lblLimit);
			nameScope.RegisterName("txtLimit", txtLimit);
			nameScope.RegisterName("lblViewLimit", lblViewLimit);

			stackCardDetailsLayout.Children.Add(contentGrids);
			mainScrollView.Content = stackCardDetailsLayout;
			mainStackLayout.Children.Add(mainScrollView);
			Content = mainStackLayout;
		}

		/// <summary>
		/// Column 0 is the front view and column 1 the back view; the caller adds the image to the
		/// grid.
		/// </summary>
		private static Image CreatePhoto(int column) {
			Image photo = new Image();
			Grid.SetColumn(photo, column);
			Grid.SetRow(photo, 0);
			photo.WidthRequest = 170;
			photo.HeightRequest = 100;
			photo.Source = "cardImage.png";
			photo.Aspect = Aspect.AspectFill;
			photo.HorizontalOptions = LayoutOptions.CenterAndExpand;
			return photo;
		}

		private static Label CreatePhotoCaption(string text, int column) {
			Label label = new Label();
			label.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
			label.Text = text;
			Grid.SetColumn(label, column);
			Grid.SetRow(label, 1);
			label.TextColor = Color.Black;
			label.FontAttributes = FontAttributes.Bold;
			label.HorizontalOptions = LayoutOptions.Center;
			label.VerticalTextAlignment = TextAlignment.Center;
			label.VerticalOptions = LayoutOptions.Center;
			return label;
		}

		private static Label AddCaption(Grid grid, string text, int row) {
			Label label = new Label();
			label.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
			label.Text = text;
			Grid.SetColumn(label, 0);
			Grid.SetRow(label, row);
			label.TextColor = Color.Gray;
			label.FontAttributes = FontAttributes.Bold;
			label.HorizontalOptions = LayoutOptions.StartAndExpand;
			label.VerticalTextAlignment = TextAlignment.Start;
			label.VerticalOptions = LayoutOptions.EndAndExpand;
			grid.Children.Add(label);
			return label;
		}

		/// <summary>
		/// Behaviors are attached in argument order, so numeric fields get the numeric check before
		/// the length check.
		/// </summary>
		private static Entry AddEntry(Grid grid, string placeholder, Keyboard keyboard, int row, params Behavior[] behaviors) {
			Entry entry = new Entry();
			entry.Text = "";
			entry.Placeholder = placeholder;
			entry.Keyboard = keyboard;
			Grid.SetColumn(entry, 1);
			Grid.SetRow(entry, row);
			entry.VerticalOptions = LayoutOptions.EndAndExpand;
			foreach (Behavior behavior in behaviors) {
				entry.Behaviors.Add(behavior);
			}
			grid.Children.Add(entry);
			return entry;
		}

		/// <summary>
		/// Starts hidden and shares the Entry's cell, so showing it needs the Entry hidden to avoid
		/// overlap.
		/// </summary>
		private static Label AddValue(Grid grid, int row) {
			Label label = new Label();
			label.IsVisible = false;
			label.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
			label.Text = "";
			Grid.SetColumn(label, 1);
			Grid.SetRow(label, row);
			label.TextColor = Color.Black;
			label.FontAttributes = FontAttributes.Bold;
			label.HorizontalOptions = LayoutOptions.StartAndExpand;
			label.VerticalTextAlignment = TextAlignment.Start;
			label.VerticalOptions = LayoutOptions.EndAndExpand;
			grid.Children.Add(label);
			return label;
		}

		private static EntryLengthValidatorBehavior MaxLength(int maxLength) {
			return new EntryLengthValidatorBehavior { MaxLength = maxLength };
		}
	}
}

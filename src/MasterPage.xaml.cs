/*
 * Builds the flyout menu for five pages, opens Notes as the first detail page, and swaps the
 * detail page when a menu item is picked. The header shows the name and photo from stored
 * registration records. Tapping the photo opens a popup viewer unless it shows the default icon.
 */
using newDiary.Model;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MasterPage : MasterDetailPage
  {

    public List<MasterPageItem> menuList { get; set; }
    public ListView ListView { get { return listView; } }

    public MasterPage()
    {
      // Must run first: it creates listView, lblFullName and contactPhoto, which the rest of the
      // constructor uses.
      InitializeComponent();
     

      // MasterPage Menu Items
      menuList = new List<MasterPageItem>();

      var homePage = new MasterPageItem()
      {
        Title = "Home",
        Icon = "addSettings.png",
        TargetType = typeof(MainPage)
      };

      var myProfile = new MasterPageItem()
      {
        Title = "My Profile",
        Icon = "addcontact.png",
        TargetType = typeof(MyProfile)
      };


      var ContactPage = new MasterPageItem()
      {
        Title = "Contacts",
        Icon = "addcontact.png",
        TargetType = typeof(Contacts)
      };

      var NotePage = new MasterPageItem()
      {
        Title = "Notes",
        Icon = "addNote.png",
        TargetType = typeof(Notes)
      };

      var CardPage = new MasterPageItem()
      {
        Title = "Cards",
        Icon = "addCard.png",
        TargetType = typeof(Cards)
      };

      var BankPage = new MasterPageItem()
      {
        Title = "Bank Account",
        Icon = "addBank.png",
        TargetType = typeof(BankAccount)
      };
      var settingsPage = new MasterPageItem()
      {
        Title = "Settings",
        Icon = "addSettings.png",
        TargetType = typeof(Settings)
      };


      // The menu shows items in the order of these Add calls.
      menuList.Add(NotePage);
      menuList.Add(ContactPage);
      menuList.Add(CardPage);
      menuList.Add(BankPage);
      menuList.Add(settingsPage);

      listView.ItemsSource = menuList;
     
      // Wrapping the page in a NavigationPage gives the detail its own navigation stack.
      Detail = new NavigationPage((Page)Activator.CreateInstance(typeof(Notes)));

      listView.ItemSelected += OnItemSelected;
      getData();

    }

    protected void getData()
    {

      List<Registration> regLoadList = App.DARegUtil.GetAllRegistrationDetails();
      if (regLoadList.Count > 0)
      {
        foreach (var eachRecord in regLoadList)
        {

          // Each record overwrites the header, so the last record's name and photo stay on screen.
          lblFullName.Text = eachRecord.FullName.ToString();
          if (!string.IsNullOrEmpty(eachRecord.ProfilephotoName))
          {
            contactPhoto.Source = eachRecord.ProfilephotoPath.ToString();
          }
          else
          {
            // The tap handler compares against this same file name to skip the popup.
            contactPhoto.Source = "contactIcon.jpg";
          }
        }
      }

    }
    async protected void OnTapContactPhotoTapped(object sender, EventArgs args)
    {
      var photo = (Image)sender;
      string photoValue = string.Empty;
      // Other image source types leave photoValue empty.
      if (photo.Source is FileImageSource)
      {
        var fileImageSource = (FileImageSource)photo.Source;
        photoValue = fileImageSource.File;

      }
      

      if (photoValue != "contactIcon.jpg")
      {
        await Navigation.PushPopupAsync(new ViewPhoto(photoValue), true);
      }

    }
  

    void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
      var item = e.SelectedItem as MasterPageItem;
      if (item != null)
      {
        // Creates a fresh page on every selection, so TargetType needs a public parameterless
        // constructor and must derive from Page, or the cast throws.
        Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
        // Clearing the selection lets the same item be picked again; the null SelectedItem this
        // raises is ignored by the null check above.
        listView.SelectedItem = null;
        IsPresented = false;//Close flyout page
      }
    }
  }
}

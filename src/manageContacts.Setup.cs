/*
 * Builds the contact page by moving the XAML main layout into an absolute layout with a floating
 * edit button overlaid on it, then chooses a mode. A supplied contact opens read-only, and the
 * button's click handler switches it to editing. A null contact starts in edit mode with no
 * button.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace newDiary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class manageContacts : ContentPage

    {
        /// <summary>
        /// Static, so these values are shared by every manageContacts page rather than held per
        /// instance.
        /// </summary>
        public static string strPath = string.Empty;
        public static string strPhotoName = string.Empty;
        public static string strName = string.Empty;
        public static string strNumber = string.Empty;

        private readonly FloatingActionButtonView fab;
        public bool isView = true;
        public bool isUpdate = false;
        /// <summary>
        /// Holds the contact's ID when updating an existing contact, and 0 for a new one.
        /// </summary>
        public int intContactId;

        /// <summary>
        /// A null contact opens the edit layout for a new one. Otherwise the contact opens
        /// read-only, with an edit button.
        /// </summary>
        public manageContacts(Model.Contact contact)
        {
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
                    // Loads into the edit layout the same contact the constructor captured.
                    getEditData(contact);
                }
            };

            AbsoluteLayout abs = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(mainStackLayout, AbsoluteLayoutFlags.All);
            // The proportional bounds (0,0,1,1) make the main layout fill the whole page, so the
            // button floats above it.
            AbsoluteLayout.SetLayoutBounds(mainStackLayout, new Rectangle(0, 0, 1, 1));
            abs.Children.Add(mainStackLayout);
            AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
            // A proportional position of (1,1) places the auto-sized button in the bottom-right
            // corner.
            AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1f, 1f, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            abs.Children.Add(fab);
            this.Content = abs;

            if (contact != null)
            {
                isUpdate = true;
                intContactId = contact.ID;
                mainEditStackLayout.IsVisible = false;
                mainViewStackLayout.IsVisible = true;
                viewContactData(contact);
            }
            else
            {
                isView = false;
                // The button is hidden because a new contact is already in edit mode.
                fab.IsVisible = false;
                isUpdate = false;
                intContactId = 0;
            }
        }

    }
}

/*
 * Serves as the Xamarin.Forms application root. The constructor builds the main page, and static
 * properties hand out one shared instance per data-access type, each created on first use. Static
 * fields also hold app-wide values: the property list that AppSettings reads and a screen width.
 * Any page can reach these through the App class without passing references around.
 */
using Xamarin.Forms;
using SQLite.Net;
using System.Threading;

namespace newDiary
{
    public partial class App : Application
    {
        /// <summary>
        /// Starts in the non-signaled state, so a WaitOne call on it blocks until Set is called.
        /// </summary>
        private static readonly ManualResetEvent resetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Backing fields for the lazy getters below; each stays null until its getter is first
        /// read.
        /// </summary>
        private static Model.DataAccess dbUtils;
        private static Model.PhotoDataAccess dbPhotoUtils;
        private static Model.ContactDataAccess dbContactUtils;
        private static Model.RegistrationDataAccess dbRegUtils;
        private static Model.DebitCardDataAccess dbDebitCardUtils;
        private static Model.CreditCardDataAccess dbCreditCardUtils;
        private static Model.BankAccountDataAccess dbBankAccountUtils;
        private static Model.PropertyDataAccess dbPropertyUtils;

        /// <summary>
        /// The properties AppSettings looks up; empty until AppSettings.RefreshSettings loads them.
        /// </summary>
        public static System.Collections.Generic.List<Model.AppProperty> AppProperties = new System.Collections.Generic.List<Model.AppProperty>();

        /// <summary>
        /// Holds 0 until some code assigns it.
        /// </summary>
        public static int ScreenWidth;

        public App()
        {
            // Runs first so the resources declared in App.xaml exist before MainPage is
            // constructed.
            InitializeComponent();
            // The page assigned here is the first one the app displays.
            MainPage = new MainPage();            
        }

        public static Model.DataAccess DAUtil
        {
            get
            {
                // The first read creates the instance and later reads return that same object, so
                // all callers share one DataAccess; every getter below follows this same pattern
                // for its own type.
                if (dbUtils == null)
                    dbUtils = new Model.DataAccess();

                return dbUtils;
            }
        }

        public static Model.PhotoDataAccess DAPhotoUtil
        {
            get
            {
                if (dbPhotoUtils == null)
                    dbPhotoUtils = new Model.PhotoDataAccess();

                return dbPhotoUtils;
            }
        }

        public static Model.ContactDataAccess DAContactUtil
        {
            get
            {
                if (dbContactUtils == null)
                    dbContactUtils = new Model.ContactDataAccess();

                return dbContactUtils;
            }
        }

        public static Model.RegistrationDataAccess DARegUtil
        {
            get
            {
                if (dbRegUtils == null)
                    dbRegUtils = new Model.RegistrationDataAccess();

                return dbRegUtils;
            }
        }

        public static Model.DebitCardDataAccess DADebitCardUtil
        {
            get
            {
                if (dbDebitCardUtils == null)
                    dbDebitCardUtils = new Model.DebitCardDataAccess();

                return dbDebitCardUtils;
            }
        }

        public static Model.CreditCardDataAccess DACreditCardUtil
        {
            get
            {
                if (dbCreditCardUtils == null)
                    dbCreditCardUtils = new Model.CreditCardDataAccess();

                return dbCreditCardUtils;
            }
        }

        public static Model.BankAccountDataAccess DABankAccountUtil
        {
            get
            {
                if (dbBankAccountUtils == null)
                    dbBankAccountUtils = new Model.BankAccountDataAccess();

                return dbBankAccountUtils;
            }
        }

        public static Model.PropertyDataAccess DAPropertyUtil
        {
            get
            {
                if (dbPropertyUtils == null)
                    dbPropertyUtils = new Model.PropertyDataAccess();

                return dbPropertyUtils;
            }
        }

        /// <summary>
        /// Xamarin.Forms calls this, OnSleep and OnResume when the app's lifecycle state changes;
        /// none of the three does any work.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}

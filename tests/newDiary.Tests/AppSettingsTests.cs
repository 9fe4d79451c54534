/*
 * Checks that AppSettings stores properties in the app's database and serves them from the
 * App.AppProperties list, which RefreshSettings reloads, so a save is not visible to a lookup
 * until the next refresh. Lookups match key, password and user together. A repeated save of the
 * same three replaces the row, and rows are removed either by those three or by ID. The class
 * fixture starts Forms once for the class, so both tests share one database and keep apart by each
 * using new user Guids.
 */
using System;
using System.IO;
using System.Linq;
using newDiary.Model;
using Xunit;

namespace newDiary.Tests
{
    /// <summary>
    /// AppSettings is called in the app's own process: Forms is started on the stand-in of
    /// Android, and the database lives in a fresh folder.
    /// </summary>
    public class AppSettingsTests : IClassFixture<AppSettingsTests.Storage>
    {
        /// <summary>
        /// Points HOME and the documents folder at a temporary folder before Forms.Init, so the
        /// database the app opens lands there rather than in the real home; Dispose deletes that
        /// folder and everything in it.
        /// </summary>
        public class Storage : IDisposable
        {
            readonly string data = Directory.CreateTempSubdirectory("newDiary-").FullName;

            public Storage()
            {
                Environment.SetEnvironmentVariable("HOME", data);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", data);
                Xamarin.Forms.Forms.Init(new Droid.MainActivity(), null);
            }

            public void Dispose()
            {
                Directory.Delete(data, true);
            }
        }

        static AppProperty Property(string key, string value, string password, Guid user)
        {
            return new AppProperty { Key = key, Value = value, Password = password, Guid = user.ToString() };
        }

        [Fact]
        public void PropertiesAreSavedReadReplacedAndRemoved()
        {
            var user = Guid.NewGuid();
            AppSettings.SaveSettings(Property("theme", "dark", "pw", user));
            // Empty, not "dark": the lookup reads the cached list, which has not been refreshed
            // since the save.
            Assert.Equal("", AppSettings.GetAppSettings("theme", "pw", user));
            AppSettings.RefreshSettings();
            Assert.Equal("dark", AppSettings.GetAppSettings("theme", "pw", user));
            Assert.Equal("theme", AppSettings.GetAppSettingsKeyOrValue("theme", "pw", user, "Key"));
            Assert.Equal("dark", AppSettings.GetAppSettingsKeyOrValue("theme", "pw", user, "Value"));
            // Asking for ID gives an empty string, not the row's ID.
            Assert.Equal("", AppSettings.GetAppSettingsKeyOrValue("theme", "pw", user, "ID"));

            AppSettings.SaveSettings(Property("theme", "light", "pw", user));
            AppSettings.RefreshSettings();
            // Single proves the second save replaced the row for this key, password and user
            // instead of adding another.
            Assert.Equal("light", Assert.Single(App.AppProperties, p => p.Guid == user.ToString()).Value);

            AppSettings.RemoveSettings("theme", "pw", user);
            AppSettings.SaveSettings(Property("font", "large", "pw", user));
            AppSettings.RefreshSettings();
            Assert.Equal("", AppSettings.GetAppSettings("theme", "pw", user));
            AppSettings.RemoveSettings(App.AppProperties.Single(p => p.Guid == user.ToString()).ID);
            AppSettings.RefreshSettings();
            Assert.DoesNotContain(App.AppProperties, p => p.Guid == user.ToString());
        }

        [Fact]
        public void LookupsMatchKeyPasswordAndUserTogether()
        {
            Guid user = Guid.NewGuid(), other = Guid.NewGuid();
            AppSettings.SaveSettings(Property("pin", "1", "pw", user));
            AppSettings.SaveSettings(Property("pin", "2", "other", user));
            AppSettings.SaveSettings(Property("pin", "3", "pw", other));
            AppSettings.RefreshSettings();
            Assert.Equal("1", AppSettings.GetAppSettings("pin", "pw", user));
            Assert.Equal("2", AppSettings.GetAppSettings("pin", "other", user));
            Assert.Equal("", AppSettings.GetAppSettings("pin", "none", user));
            Assert.Equal("", AppSettings.GetAppSettings("PIN", "pw", user));

            AppSettings.RemoveSettings("pin", "pw", user);
            AppSettings.RefreshSettings();
            Assert.Equal("2", AppSettings.GetAppSettings("pin", "other", user));
            Assert.Equal("3", AppSettings.GetAppSettings("pin", "pw", other));
        }
    }
}

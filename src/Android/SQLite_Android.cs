/*
 * Implements ISQLite for Android and registers it with the Xamarin.Forms dependency service, so
 * shared data-access classes can open the app's one database file through the interface.
 */
using System;
using System.IO;
using SQLite.Net;
using Xamarin.Forms;
using newDiary.Model;

[assembly: Dependency(typeof(newDiary.Android.SQLite_Android))]
namespace newDiary.Android
{
    public class SQLite_Android : ISQLite
    {
        public SQLite_Android() { }
        /// <summary>
        /// Each call builds a new connection to myDiary.db3 in the personal folder.
        /// </summary>
        public SQLiteConnection GetConnection()
        {

            var sqliteFilename = "myDiary.db3";
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
            var path = Path.Combine(documentsPath, sqliteFilename);

            // Create the connection
            if (!File.Exists(path))
            {
                // Creates an empty file when none exists; Dispose closes the handle before SQLite
                // opens the path.
                File.Create(path).Dispose();
            }


            var plat = new SQLite.Net.Platform.XamarinAndroid.SQLitePlatformAndroid();
            var conn = new SQLite.Net.SQLiteConnection(plat, path);

            // Return the database connection
            return conn;
        }
    }
}

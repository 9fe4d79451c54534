/*
 * Keeps app properties as key and value rows in SQLite. AppProperty is the row, and
 * PropertyDataAccess gets the connection through the dependency service, creates the table on
 * construction, and lists rows by ID, inserts them and deletes them.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class AppProperty
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string Password { get; set; }
        public string Guid { get; set; }
    }
    public class PropertyDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public PropertyDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<AppProperty>();

        }

        public List<AppProperty> GetAllPropertyItems()
        {
            List<AppProperty> pLs;
            pLs = dbConn.Query<AppProperty>("Select * From [AppProperty] order by id");
            return pLs;
        }

        public int SaveProperty(AppProperty property)
        {
            // Insert returns the number of rows added and writes the new auto-incremented ID back
            // into property.
            return dbConn.Insert(property);
        }

        public int DeleteProperty(AppProperty property)
        {
            return dbConn.Delete(property);
        }
    }
}

// Stand-in for SQLite.Net-PCL (not served here): the members the app calls, handing the work
// to sqlite-net-pcl's SQLite.SQLiteConnection on the same database file.
using System;
using System.Collections.Generic;
using SQLite;
using SQLite.Net.Interop;

namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Attributes
{
    // sqlite-net-pcl does not read these; CreateTable maps the ID column as an auto-increment
    // primary key by its name instead.
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int length)
        {
        }
    }
}

namespace SQLite.Net
{
    public class SQLiteConnection
    {
        readonly global::SQLite.SQLiteConnection connection;

        public SQLiteConnection(ISQLitePlatform platform, string databasePath)
        {
            connection = new global::SQLite.SQLiteConnection(databasePath);
        }

        public void CreateTable<T>()
        {
            connection.CreateTable<T>(CreateFlags.ImplicitPK | CreateFlags.AutoIncPK);
        }

        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            return connection.Query<T>(query, args);
        }

        public int Insert(object obj)
        {
            return connection.Insert(obj);
        }

        public int Update(object obj)
        {
            return connection.Update(obj);
        }

        public int Delete(object obj)
        {
            return connection.Delete(obj);
        }
    }
}

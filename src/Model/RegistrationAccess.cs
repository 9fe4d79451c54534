/*
 * Defines the registration record and a data-access class over its SQLite table. The record holds
 * a name, profile photo, security question and answer, and a password. The constructor opens a
 * connection through the dependency service and ensures the table exists. Lookups compare the
 * stored values exactly against the arguments as given.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;
namespace newDiary.Model
{
    public class Registration
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Declares FullName with length 60 in the created table.
        /// </summary>
        [SQLite.Net.Attributes.MaxLength(60)]
        public string FullName { get; set; }
        public string ProfilephotoName { get; set; }
        public string ProfilephotoPath { get; set; }
        public string SeqQn { get; set; }
        public string SeqAns { get; set; }
        public string Password { get; set; }
        public DateTime CreatedDate { get; set; }
    }
    public class RegistrationDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public RegistrationDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<Registration>();

        }

        public List<Registration> GetAllRegistrationDetails()
        {
            List<Registration> nLs;
            // "limit 1" returns at most the newest registration (highest ID), so an empty list
            // means no row exists.
            nLs = dbConn.Query<Registration>("Select * From [Registration] order by id desc limit 1");
            return nLs;
        }

        public List<Registration> GetAllRegistrationDetailsByPassword(string pwd)
        {
            List<Registration> rLs;
            rLs = dbConn.Query<Registration>("Select * From [Registration] where Password=?", pwd);
            return rLs;
        }

        public List<Registration> GetForgetRegistrationDetails(string seqQn, string seqAns, string pwd)
        {
            List<Registration> nLs;
            // A row is returned only when the question, answer and password all match.
            nLs = dbConn.Query<Registration>("Select * From [Registration] where SeqQn=? and SeqAns=? and Password=?", seqQn, seqAns, pwd);
            return nLs;
        }

        public int SaveRegistrationItem(Registration reg)
        {
            return dbConn.Insert(reg);
        }

        public int DeleteRegistrationItem(Registration reg)
        {
            return dbConn.Delete(reg);
        }

        public int EditRegistrationItem(Registration reg)
        {
            return dbConn.Update(reg);
        }
    }
}

/*
 * Defines the contact record and a data-access class over its SQLite table. The record holds
 * photo, phone, email, address and note fields. The constructor fetches a connection through the
 * dependency service and creates the table if it is absent, before any query runs. Queries by
 * name, ID or name prefix return lists, which are empty when nothing matches; save, edit and
 * delete hand the whole object to SQLite.Net.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class Contact
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string ContactPhotoName { get; set; }
        public string ContactPhotoPath { get; set; }
        public string Name { get; set; }
        public string NickName { get; set; }
        public string PhoneNumberMobile { get; set; }
        public string PhoneNumberHome { get; set; }
        public string PhoneNumberWork { get; set; }
        public string WorkCompany { get; set; }
        public string WorkTitle { get; set; }
        /// <summary>
        /// DateTime is not nullable, so a contact with no birthday or anniversary set still stores
        /// default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime Birthday { get; set; }
        public DateTime Anniversary { get; set; }
        public string EmailPersonal { get; set; }
        public string EmailWork { get; set; }
        public string EmailOther { get; set; }
        public string IMAIM { get; set; }
        public string IMWindowsLive { get; set; }
        public string AddressCurrent { get; set; }
        public string AddressPermanent { get; set; }
        public string AddressOffice { get; set; }
        public string Websites { get; set; }
        public string Notes { get; set; }
    }

    public class ContactDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public ContactDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<Contact>();

        }

        public List<Contact> GetAllContactDetails()
        {
            List<Contact> cLs;
            // Newest first: AutoIncrement IDs only grow, so descending ID follows insertion order.
            cLs = dbConn.Query<Contact>("Select * From [Contact] order by id desc");
            return cLs;
        }

        public List<Contact> GetAllContactDetailsByName(string contactName)
        {
            List<Contact> cLs;
            cLs = dbConn.Query<Contact>("Select * From [Contact] where Name=?", contactName);
            return cLs;
        }

        public List<Contact> GetAllContactDetailsByNameExists(string contactName, int contactid)
        {
            List<Contact> cLs;
            // Duplicate-name check for edits. It returns contacts that share the name but have a
            // different ID, so a contact keeping its own current name gets an empty list.
            cLs = dbConn.Query<Contact>("Select * From [Contact] where Name=? and id <>?", contactName, contactid);
            return cLs;
        }

        public List<Contact> GetAllContactDetailsById(int contactId)
        {
            List<Contact> cLs;
            cLs = dbConn.Query<Contact>("Select * From [Contact] where id=?", contactId);
            return cLs;
        }
        public List<Contact> GetContactDetailsByLetter(string strLetter)
        {
            List<Contact> ccLetter;
            // strLetter "A" becomes "A%", matching names that start with A, ordered by name.
            ccLetter = dbConn.Query<Contact>("Select * From [Contact] where Name like ? order by Name", strLetter + "%");
            return ccLetter;
        }
        public int SaveContactItem(Contact contact)
        {
            return dbConn.Insert(contact);
        }

        public int DeleteContactItem(Contact contact)
        {
            return dbConn.Delete(contact);
        }

        public int EditContactItem(Contact contact)
        {
            return dbConn.Update(contact);
        }
    }
}

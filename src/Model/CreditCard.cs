/*
 * Defines the credit card record and a data-access class over its SQLite table. The record covers
 * card details, online-banking credentials, two security questions and photo paths for both card
 * faces. Creating the access class opens a connection via the dependency service and makes sure
 * the table exists. Every field except ID and CreatedDate is a string, so ValidFrom, ValidThru and
 * Limit are stored as text. Reads return lists filtered by name, ID or name prefix; writes return
 * SQLite.Net's affected-row count.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class CreditCard
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string FrontPhotoName { get; set; }
        public string FrontPhotoPath { get; set; }
        public string BackPhotoName { get; set; }
        public string BackPhotoPath { get; set; }
        public string CardName { get; set; }
        public string BankName { get; set; }
        public string CardHolderName { get; set; }
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string ValidFrom { get; set; }
        public string ValidThru { get; set; }
        public string PIN { get; set; }
        public string CVV { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string TPassword { get; set; }
        public string FSeqQn { get; set; }
        public string FSeqAns { get; set; }
        public string SSeqQn { get; set; }
        public string SSeqAns { get; set; }
        public string Limit { get; set; }
        public DateTime CreatedDate { get; set; }

    }
    public class CreditCardDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public CreditCardDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<CreditCard>();

        }

        public List<CreditCard> GetAllCreditCardDetails()
        {
            List<CreditCard> DLs;
            DLs = dbConn.Query<CreditCard>("Select * From [CreditCard] order by id desc");
            return DLs;
        }

        public List<CreditCard> GetAllCreditCardDetailsByName(string cardName)
        {
            List<CreditCard> DLs;
            DLs = dbConn.Query<CreditCard>("Select * From [CreditCard] where CardName=?", cardName);
            return DLs;
        }

        public List<CreditCard> GetAllCreditCardDetailsByNameExists(string cardName, int creditId)
        {
            List<CreditCard> DLs;
            // Returns cards that share cardName but not creditId, so an edited card is not
            // reported as its own duplicate.
            DLs = dbConn.Query<CreditCard>("Select * From [CreditCard] where CardName=? and id<>?", cardName, creditId);
            return DLs;
        }

        public List<CreditCard> GetAllCreditCardDetailsById(int creditId)
        {
            List<CreditCard> DLs;
            DLs = dbConn.Query<CreditCard>("Select * From [CreditCard] where id=?", creditId);
            return DLs;
        }

        public List<CreditCard> GetCreditCardDetailsByLetter(string strLetter)
        {
            List<CreditCard> ccLetter;
            // strLetter + "%" matches card names that begin with the prefix. ORDER BY cardName
            // resolves to the CardName column because SQLite identifiers are case-insensitive.
            ccLetter = dbConn.Query<CreditCard>("Select * From [CreditCard] where CardName like ? order by cardName", strLetter + "%");
            return ccLetter;
        }

        public int SaveCreditCardItem(CreditCard Credit)
        {
            return dbConn.Insert(Credit);
        }

        public int DeleteCreditCardItem(CreditCard Credit)
        {
            return dbConn.Delete(Credit);
        }

        public int EditCreditCardItem(CreditCard Credit)
        {
            return dbConn.Update(Credit);
        }
    }
}

/*
 * Defines the debit card record and a data-access class over its SQLite table. It follows the same
 * shape as the credit card classes, with fewer fields. The constructor obtains a connection from
 * the dependency service and creates the table when it is missing. Queries return lists that are
 * empty when nothing matches; insert, update and delete work on whole objects keyed by ID.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class DebitCard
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
        public string ValidThru { get; set; }
        public string PIN { get; set; }
        public string CVV { get; set; }
        public DateTime CreatedDate { get; set; }

    }
    public class DebitCardDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public DebitCardDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<DebitCard>();

        }

        public List<DebitCard> GetAllDebitCardDetails()
        {
            List<DebitCard> DLs;
            // Most recently inserted first, since AutoIncrement IDs only increase.
            DLs = dbConn.Query<DebitCard>("Select * From [DebitCard] order by id desc");
            return DLs;
        }

        public List<DebitCard> GetAllDebitCardDetailsByName(string cardName)
        {
            List<DebitCard> DLs;
            DLs = dbConn.Query<DebitCard>("Select * From [DebitCard] where CardName=?", cardName);
            return DLs;
        }

        public List<DebitCard> GetAllDebitCardDetailsByNameExists(string cardName, int debitId)
        {
            List<DebitCard> DLs;
            // Lists other cards with this name. It skips debitId, so saving an unchanged name on
            // the same card finds no conflict.
            DLs = dbConn.Query<DebitCard>("Select * From [DebitCard] where CardName=? and id<>?", cardName, debitId);
            return DLs;
        }

        public List<DebitCard> GetAllDebitCardDetailsById(int debitId)
        {
            List<DebitCard> DLs;
            DLs = dbConn.Query<DebitCard>("Select * From [DebitCard] where id=?", debitId);
            return DLs;
        }

        public List<DebitCard> GetDebitCardDetailsByLetter(string strLetter)
        {
            List<DebitCard> ccLetter;
            // Prefix search: "V" becomes "V%"; cardName resolves to CardName because SQLite
            // ignores identifier case.
            ccLetter = dbConn.Query<DebitCard>("Select * From [DebitCard] where CardName like ? order by cardName", strLetter + "%");
            return ccLetter;
        }

        public int SaveDebitCardItem(DebitCard debit)
        {
            return dbConn.Insert(debit);
        }

        public int DeleteDebitCardItem(DebitCard debit)
        {
            return dbConn.Delete(debit);
        }

        public int EditDebitCardItem(DebitCard debit)
        {
            return dbConn.Update(debit);
        }
    }
}

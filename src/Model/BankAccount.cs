/*
 * Defines the bank account record stored as a SQLite table and a data-access class that wraps
 * queries on it. The constructor gets a connection from the dependency service and creates the
 * table if it is missing, so every other method can assume the table exists. Lookups return lists,
 * which are empty when nothing matches; insert, update and delete pass the whole object to
 * SQLite.Net and return its count of affected rows.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class BankAccount
    {
        /// <summary>
        /// SQLite assigns ID on insert; Update and Delete find the row by this key, so the object
        /// must carry the ID of a stored row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string BankName { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string MobileNumber { get; set; }
        public string AccountBranch { get; set; }
        public string IFSC { get; set; }
        public string AccountType { get; set; }
        public DateTime CreatedDate { get; set; }
    }
    public class BankAccountDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public BankAccountDataAccess()
        {

            //Get a reference to the SQLite database.

            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<BankAccount>();

        }

        public List<BankAccount> GetAllBankAccountDetails()
        {
            List<BankAccount> lBanks;
            lBanks = dbConn.Query<BankAccount>("Select * From [BankAccount] order by id desc");
            return lBanks;
        }

        public List<BankAccount> GetAllBankAccountDetailsByName(string BankName)
        {
            List<BankAccount> bAM;
            bAM = dbConn.Query<BankAccount>("Select * From [BankAccount] where BankName=?", BankName);
            return bAM;
        }

        /// <summary>
        /// Finds other accounts with the same bank name, excluding the given ID. For example, name
        /// X with ID 3 ignores row 3, so an empty list means no other row uses that name.
        /// </summary>
        public List<BankAccount> GetAllBankAccountDetailsByNameExists(string BankName, int bankAccountId)
        {
            List<BankAccount> bAM;
            bAM = dbConn.Query<BankAccount>("Select * From [BankAccount] where BankName=? and id<>?", BankName, bankAccountId);
            return bAM;
        }

        public List<BankAccount> GetAllBankAccountDetailsById(int bankAccountId)
        {
            List<BankAccount> bAM;
            bAM = dbConn.Query<BankAccount>("Select * From [BankAccount] where id=?", bankAccountId);
            return bAM;
        }
        public List<BankAccount> GetBankAccountDetailsByLetter(string strLetter)
        {
            List<BankAccount> bankAccountLetter;
            // Prefix match: strLetter "H" becomes the pattern "H%", so every bank name starting
            // with H is returned, sorted by name.
            bankAccountLetter = dbConn.Query<BankAccount>("Select * From [BankAccount] where BankName like ? order by BankName", strLetter + "%");
            return bankAccountLetter;
        }
        public int SaveBankAccountItem(BankAccount bankAccount)
        {
            return dbConn.Insert(bankAccount);
        }

        public int DeleteBankAccountItem(BankAccount bankAccount)
        {
            return dbConn.Delete(bankAccount);
        }

        public int EditBankAccountItem(BankAccount bankAccount)
        {
            return dbConn.Update(bankAccount);
        }
    }
}

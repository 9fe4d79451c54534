/*
 * Stores photos linked to notes by NoteId. Its data-access class creates the table on construction
 * and then reads, inserts, edits or deletes rows.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;

namespace newDiary.Model
{
    public class PhotoItem
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Holds a Note ID by value only. No foreign key is declared, so deleting a note does not
        /// remove its photo rows.
        /// </summary>
        public int NoteId { get; set; }
        public string PhotoName { get; set; }
        public string PhotoPath { get; set; }
        public int PhotoIndex { get; set; }
    }
    public class PhotoDataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public PhotoDataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();
            dbConn.CreateTable<PhotoItem>();
        }
        public List<PhotoItem> GetAllPhotoItemDetails(int intNoteId)
        {
            List<PhotoItem> photoItems;
            // Every returned row has the same NoteId, so PhotoIndex alone sets the order.
            photoItems = dbConn.Query<PhotoItem>("Select * From [PhotoItem] where NoteId=? order by NoteId,PhotoIndex", intNoteId);
            return photoItems;
        }

        public int SavePhotoItem(PhotoItem photoItem)
        {
            return dbConn.Insert(photoItem);
        }

        public int DeletePhotoItem(PhotoItem photoItem)
        {
            return dbConn.Delete(photoItem);
        }

        public int EditPhotoItem(PhotoItem photoItem)
        {
            return dbConn.Update(photoItem);
        }

    }
}

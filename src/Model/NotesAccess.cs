/*
 * Defines the note record and the DataAccess class that stores notes in SQLite. The table is
 * created, if needed, when the class is constructed. Notes are listed newest first by CreatedDate,
 * and searches match title prefixes.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Xamarin.Forms;
namespace newDiary.Model
{
    public class Note
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        /// <summary>
        /// Declares the Title column with length 20 when the table is created.
        /// </summary>
        [SQLite.Net.Attributes.MaxLength(20)]
        public string Title { get; set; }
        public string NoteDetails { get; set; }
        /// <summary>
        /// Text form of the date, kept alongside CreatedDate; sorting uses CreatedDate.
        /// </summary>
        public string CreateFormatDate { get; set; }
        public DateTime CreatedDate { get; set; }
        public string BackGroundColor { get; set; }
    }
    public class DataAccess
    {
        SQLite.Net.SQLiteConnection dbConn;
        public DataAccess()
        {
            //Get a reference to the SQLite database.
            dbConn = DependencyService.Get<ISQLite>().GetConnection();

            dbConn.CreateTable<Note>();

        }

        public List<Note> GetAllNotedDetails()
        {
            List<Note> nLs;
            nLs = dbConn.Query<Note>("Select * From [Note] order by CreatedDate desc");
            return nLs;
        }

        public List<Note> GetAllNotedDetailsByName(string strNote)
        {
            List<Note> nLs;
            nLs = dbConn.Query<Note>("Select * From [Note] where Title like ? order by CreatedDate desc", strNote + "%");
            return nLs;
        }

        /// <summary>
        /// Returns every note with the highest ID first, so element zero, if present, is the latest
        /// insert; an empty table gives an empty list.
        /// </summary>
        public List<Note> GetLastNotedId()
        {
            List<Note> nLs;
            nLs = dbConn.Query<Note>("Select * From [Note] order by ID desc");
            return nLs;
        }
        public int SaveNote(Note note)
        {
            return dbConn.Insert(note);
        }

        public int DeleteNote(Note note)
        {
            return dbConn.Delete(note);
        }

        public int EditNote(Note note)
        {
            return dbConn.Update(note);
        }
    }
}

/*
 * End-to-end tests that each start the app on a fresh data folder through Phone, register a user,
 * then drive the note, bank account and settings pages with text commands. Each command's printed
 * screen is checked for toasts and widget values, and the SQLite file in the data folder is
 * queried to confirm what was stored. Steps within a test depend on one another: list indexes,
 * search filters and the saved passcode all carry over from earlier commands.
 */
using System.Linq;
using Xunit;

namespace newDiary.Tests
{
    public class NoteTests
    {
        [Fact]
        public void NotesAreAddedWithPhotosSearchedEditedSharedAndDeleted()
        {
            // Registered copies me.jpg as an empty file into the data folder's Pictures directory,
            // so the album answer below can pick it.
            using (var phone = Phone.Registered("me.jpg"))
            {
                phone.Send("tap Plus.png");
                // Saving with an empty title is expected to be refused with a toast.
                Assert.Contains("toast: Please enter Title.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtTitle Groceries");
                phone.Send("type editorNote Milk and eggs");
                phone.Send("tool Background Color");
                phone.Send("answer Green");
                // Two photos are attached, one from the camera and one from the album; after the
                // removal below only one PhotoItem row is expected for the note.
                phone.Send("tool Photo");
                phone.Send("answer Camera");
                phone.Send("tool Photo");
                phone.Send("answer Album");
                phone.Send("answer me.jpg");
                Assert.Contains("image imgDisplay: " + phone.Data + "/Pictures/me.jpg", phone.Send("tap me.jpg"));
                phone.Send("back");
                // A removeIcon click with no index; the test expects no path under Pictures/Sample
                // left on the screen afterwards.
                Assert.DoesNotContain("/Pictures/Sample/", phone.Send("click removeIcon.png"));
                Assert.Contains("toast: 'Groceries' has been added successfully", phone.Send("tool saveIcon.png"));
                phone.Send("select lstNoteView 0");
                phone.Send("back");
                phone.Send("tap Plus.png");
                phone.Send("type txtTitle Gym");
                // The list is expected newest first: Gym, saved last, is at index 0 and Groceries
                // at 1.
                Assert.Matches(@"0: Gym .*\s+1: Groceries", phone.Send("tool saveIcon.png"));
                // The filter "Gro" stays in the search bar for the rest of the test, so index 0 in
                // the selects and the delete below refers to Groceries, not Gym.
                Assert.DoesNotContain("Gym", phone.Send("type searchNoteBar Gro"));

                var note = phone.Send("select lstNoteView 0");
                Assert.Contains("editor editorNote: \"Milk and eggs\"", note);
                Assert.Contains("image: " + phone.Data + "/Pictures/me.jpg", note);
                Assert.Contains("share: Groceries: Milk and eggs", phone.Send("tool Share"));
                phone.Send("type editorNote Milk, eggs and bread");
                phone.Send("tool saveIcon.png");
                // Query opens myDiary.db3 in the data folder directly, reading what the app saved
                // after the edit.
                var saved = phone.Query<Model.Note>("select * from Note where Title='Groceries'").Single();
                Assert.Equal("Milk, eggs and bread", saved.NoteDetails);
                // The colour picked as Green is expected to be stored as this ARGB hex string.
                Assert.Equal("#FF90EE90", saved.BackGroundColor);
                Assert.Single(phone.Query<Model.PhotoItem>("select * from PhotoItem where NoteId=?", saved.ID));

                // The delete asks for confirmation; nothing is expected to be removed until the
                // Yes answer.
                phone.Send("click deleteIcon.png 0");
                Assert.Contains("toast: 'Groceries' deleted successfully", phone.Send("answer Yes"));
                // Deleting the note is expected to remove its photo rows as well, leaving the
                // table empty.
                Assert.Empty(phone.Query<Model.PhotoItem>("select * from PhotoItem"));
                Assert.Equal(new[] { "Gym" }, phone.Query<Model.Note>("select * from Note").Select(n => n.Title));
                // Gym never had a colour picked, so its stored colour is expected to be the empty
                // string.
                Assert.Equal("", phone.Query<Model.Note>("select * from Note").Single().BackGroundColor);
            }
        }

        [Fact]
        public void PhotosAreRenumberedAfterARemoval()
        {
            // Three empty album files are created so each loop pass can attach one of them.
            using (var phone = Phone.Registered("a.jpg", "b.jpg", "c.jpg"))
            {
                phone.Send("tap Plus.png");
                phone.Send("type txtTitle Trip");
                foreach (var picture in new[] { "a.jpg", "b.jpg", "c.jpg" })
                {
                    phone.Send("tool Photo");
                    phone.Send("answer Album");
                    phone.Send("answer " + picture);
                }
                phone.Send("tool saveIcon.png");
                phone.Send("select lstNoteView 0");
                // Removing index 1 drops b.jpg, leaving a.jpg at 0 and c.jpg at 1; removing index
                // 0 then drops a.jpg, so c.jpg is the only photo and is expected to be renumbered
                // to index 0.
                phone.Send("click removeIcon.png 1");
                phone.Send("click removeIcon.png 0");
                phone.Send("tool saveIcon.png");
                var photo = Assert.Single(phone.Query<Model.PhotoItem>("select * from PhotoItem"));
                Assert.Equal(phone.Data + "/Pictures/c.jpg", photo.PhotoPath);
                Assert.Equal(0, photo.PhotoIndex);
            }
        }
    }

    /// <summary>
    /// Walks the bank account page through duplicate-name checks on both add and edit, search
    /// filtering, and delete.
    /// </summary>
    public class BankAccountTests
    {
        [Fact]
        public void BankAccountsAreAddedViewedEditedSearchedAndDeleted()
        {
            using (var phone = Phone.Registered())
            {
                // Menu entry 3 is the bank account page.
                phone.Send("select listView 3");
                phone.Send("tap Plus.png");
                Assert.Contains("toast: Please enter Bank Name.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtBankName HDFC");
                // The account number is typed with letters; the view below expects only "12" to be
                // kept.
                phone.Send("type txtAccountNumber 12ab");
                phone.Send("type txtIFSC HDFC0001");
                Assert.Contains("toast: 'HDFC' has been saved succesfully.", phone.Send("tool saveIcon.png"));
                phone.Send("tap Plus.png");
                phone.Send("type txtBankName HDFC");
                Assert.Contains("toast: 'HDFC' already exists.", phone.Send("tool saveIcon.png"));
                // The same form is still open after the duplicate refusal, so renaming it to SBI
                // and saving adds a second account, listed first.
                phone.Send("type txtBankName SBI");
                Assert.Matches(@"0: SBI \| deleteIcon.png\s+1: HDFC", phone.Send("tool saveIcon.png"));
                Assert.DoesNotContain("SBI", phone.Send("type searchBankAccountBar HD"));

                var view = phone.Send("select lstBankAccountView 0");
                Assert.Contains("label lblViewAccountNumber: 12", view);
                Assert.Contains("label lblViewIFSC: HDFC0001", view);
                phone.Send("tap EditIcon.png");
                phone.Send("type txtBankName SBI");
                // Renaming while editing is checked against the other accounts, so SBI is refused
                // as a duplicate.
                Assert.Contains("toast: 'SBI' already exists.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtBankName ICICI");
                Assert.Contains("toast: 'ICICI' has been updated succesfully.", phone.Send("tool saveIcon.png"));

                // Clears the "HD" filter so that index 0 is SBI again when deleting.
                phone.Send("type searchBankAccountBar ");
                phone.Send("click deleteIcon.png 0");
                Assert.Contains("toast: 'SBI' deleted successfully", phone.Send("answer Yes"));
                var account = Assert.Single(phone.Query<Model.BankAccount>("select * from BankAccount"));
                Assert.Equal("ICICI", account.BankName);
                // The rename keeps the account's other fields, such as the IFSC.
                Assert.Equal("HDFC0001", account.IFSC);
            }
        }
    }

    /// <summary>
    /// Edits the profile and changes the passcode from the settings page, then restarts the app to
    /// check that both were persisted.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void ProfileAndPasscodeAreChangedInSettings()
        {
            using (var phone = Phone.Registered("new.jpg"))
            {
                // Menu entry 4 is the settings page.
                phone.Send("select listView 4");
                phone.Send("tap Edit Profile");
                phone.Send("type txtName Johnny");
                phone.Send("tap contactPhoto");
                phone.Send("answer Album");
                phone.Send("answer new.jpg");
                // A code of 0 is used as a wrong answer to get the refusal toast.
                phone.Send("type txtVerification 0");
                Assert.Contains("toast: The code which you have entererd is not correct.", phone.Send("click Update Profile"));
                // Captcha reads "lblVerification: a X b = ?" from the current Screen and types the
                // product into the entry.
                phone.Captcha("txtVerification", "lblVerification");
                var menu = phone.Send("click Update Profile");
                Assert.Contains("label lblFullName: Johnny", menu);
                Assert.Contains("image contactPhoto: " + phone.Data + "/Pictures/new.jpg", menu);

                phone.Send("select listView 4");
                phone.Send("tap Change Passcode");
                // The secret answer and old passcode checked here are the ones Register set,
                // Batman and 1234.
                phone.Send("type txtPwdAnswer Robin");
                Assert.Contains("toast: Secret Answer is not correct.", phone.Send("click Update"));
                phone.Send("type txtPwdAnswer Batman");
                phone.Send("type txtOldPassword 1111");
                Assert.Contains("toast: Old password is incorrect.", phone.Send("click Update"));
                phone.Send("type txtOldPassword 1234");
                phone.Send("type txtNewPassword 5678");
                phone.Send("type txtConfirmNewPassword 5678");
                phone.Captcha("txtPwdVerification", "lblPwdVerification");
                Assert.Contains("toast: New passcode been been updated successfully.", phone.Send("click Update"));
                // Quit closes the app's input and waits for it to exit; Start then relaunches on
                // the same data folder, so the database persists.
                phone.Quit();

                phone.Start();
                // The wait lets the splash run out so the unlock page appears.
                phone.Send("wait 4");
                phone.Send("type txtEnterPassword 1234");
                Assert.Contains("toast: Please enter valid Passcode.", phone.Send("click Unlock"));
                phone.Send("type txtEnterPassword 5678");
                Assert.Contains("label lblFullName: Johnny", phone.Send("click Unlock"));
            }
        }
    }
}

/*
 * Drives the contacts page, the second menu entry, through the text-screen Phone. Tests add
 * contacts with the form and the toolbar save, then work the list. The list groups names under
 * their first letter and numbers rows across the groups, and each row opens a sheet to call, view
 * or delete. Phone.Query checks what the database holds after each flow.
 */
using System.Linq;
using Xunit;

namespace newDiary.Tests
{
    public class ContactTests
    {
        static Phone OpenContacts(params string[] pictures)
        {
            var phone = Phone.Registered(pictures);
            phone.Send("select listView 1");
            return phone;
        }

        /// <summary>
        /// Fills only name and mobile, the two fields the form requires, and returns the screen
        /// after saving: the list on success, or the form with a toast otherwise.
        /// </summary>
        static string Add(Phone phone, string name, string mobile)
        {
            phone.Send("tap Plus.png");
            phone.Send("type txtName " + name);
            phone.Send("type txtPhoneMobile " + mobile);
            return phone.Send("tool saveIcon.png");
        }

        [Fact]
        public void ContactsAreAddedGroupedViewedCalledEditedAndDeleted()
        {
            using (var phone = OpenContacts("zed.jpg"))
            {
                phone.Send("tap Plus.png");
                phone.Send("type txtName Zed");
                phone.Send("type txtPhoneMobile 555-1234");
                phone.Send("type txtEmailWork zed@work.example");
                // Dates are typed as year-month-day; the view shows them as day, month name and
                // year, here 04-May-1990.
                phone.Send("date bDayDatePicker 1990-05-04");
                phone.Send("tap contactPhoto");
                phone.Send("answer Album");
                phone.Send("answer zed.jpg");
                Assert.Contains("toast: 'Zed' has been added into contact list.", phone.Send("tool saveIcon.png"));
                var list = Add(phone, "Amy", "555-9999");
                // Amy's group comes first and numbering runs on across groups, so Zed is row 1.
                Assert.Matches(@"\[A\]\s+0: Amy\s+\[Z\]\s+1: Zed", list);
                Assert.DoesNotContain("Zed", phone.Send("type searchContactBar Am"));
                phone.Send("type searchContactBar ");

                phone.Send("select lstContacts 1");
                // The sheet's first choice names the contact; answering it dials the mobile
                // number, which the dialer prints.
                Assert.Contains("call: 555-1234", phone.Send("answer Call Zed"));
                phone.Send("select lstContacts 1");
                var view = phone.Send("answer View Contact");
                Assert.Contains("label lblViewName: Zed", view);
                Assert.Contains("label lblViewEmailWork: zed@work.example", view);
                Assert.Contains("label lblViewbDayDatePicker: 04-May-1990", view);
                // Tapping the photo on the view opens a page showing the picked file; back returns
                // to the view.
                Assert.Contains("image imgDisplay: " + phone.Data + "/Pictures/zed.jpg", phone.Send("tap contactViewPhoto"));
                phone.Send("back");
                Assert.Contains("entry txtPhoneMobile: \"555-1234\"", phone.Send("tap EditIcon.png"));
                phone.Send("type txtName Zed Z");
                // The renamed contact keeps row 1.
                Assert.Contains("1: Zed Z", phone.Send("tool saveIcon.png"));

                phone.Send("select lstContacts 0");
                phone.Send("answer Delete Contact");
                Assert.Contains("toast: 'Amy' deleted successfully", phone.Send("answer Yes"));
                Assert.Equal(new[] { "Zed Z" }, phone.Query<Model.Contact>("select * from Contact").Select(c => c.Name));
            }
        }

        [Fact]
        public void NameAndMobileAreRequiredAndNamesAreUnique()
        {
            using (var phone = OpenContacts())
            {
                // A name of only a space counts as empty.
                Assert.Contains("toast: Please enter name.", Add(phone, " ", "1"));
                phone.Send("type txtName Amy");
                phone.Send("type txtPhoneMobile ");
                Assert.Contains("toast: Please enter phone number.", phone.Send("tool saveIcon.png"));
                // Back leaves the refused form without saving it.
                phone.Send("back");
                Add(phone, "Amy", "1");
                Assert.Contains("toast: 'Amy' already exists in contact list.", Add(phone, "Amy", "2"));
                phone.Send("back");
                Add(phone, "Bob", "3");
                phone.Send("select lstContacts 1");
                phone.Send("answer View Contact");
                phone.Send("tap EditIcon.png");
                phone.Send("type txtName Amy");
                // Bob's edit form refuses Amy's name, but keeping its own name Bob is allowed, so
                // the check skips the contact being edited.
                Assert.Contains("toast: 'Amy' already exists in contact list.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtName Bob");
                Assert.Contains("toast: 'Bob' has been updated into contact list.", phone.Send("tool saveIcon.png"));
                Assert.Equal(2, phone.Query<Model.Contact>("select * from Contact").Count);
            }
        }

        [Fact]
        public void ViewLeavesOutEmptySections()
        {
            using (var phone = OpenContacts())
            {
                phone.Send("tap Plus.png");
                phone.Send("type txtName Amy");
                phone.Send("type txtPhoneHome 555-1");
                phone.Send("type txtPhoneMobile 555-2");
                phone.Send("type txtWorkTitle Chef");
                phone.Send("tool saveIcon.png");
                phone.Send("select lstContacts 0");
                var view = phone.Send("answer View Contact");
                // Only the Home phone was filled, so the Phone section appears with the Home
                // header but not the Work one.
                Assert.Contains("label: Phone", view);
                Assert.Contains("label lblViewPhoneHomeHeader: Home", view);
                Assert.DoesNotContain("lblViewPhoneWorkHeader", view);
                Assert.Contains("label lblViewWorkTitle: Chef", view);
                Assert.DoesNotContain("lblViewWorkCompanyHeader", view);
                // Carriage returns are dropped and a newline is added, so each check matches a
                // whole section label line under either line ending.
                foreach (var section in new[] { "Nickname", "Email", "IM", "Address", "Website", "Note" })
                    Assert.DoesNotContain("label: " + section + "\n", view.Replace("\r", ""));
            }
        }
    }
}

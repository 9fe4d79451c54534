/*
 * Drives the card screens through the text-screen Phone. Each test starts a registered phone whose
 * album holds the named pictures, opens the third menu entry, and works either the Debit Card tab,
 * which is shown on opening, or the Credit Card tab. The tests tap, type, answer sheets and save
 * from the toolbar, then match each command's returned screen text for toasts and list rows.
 * Phone.Query reads the database directly to check what was stored. Lists show the newest card at
 * index 0, which the select and click commands rely on.
 */
using System.Linq;
using Xunit;

namespace newDiary.Tests
{
    public class CardTests
    {
        static Phone OpenCards(params string[] pictures)
        {
            var phone = Phone.Registered(pictures);
            phone.Send("select listView 2");
            return phone;
        }

        /// <summary>
        /// The image opens a sheet; Album lists the album's files by name, and answering with one
        /// of them sets that photo.
        /// </summary>
        static void PickPhoto(Phone phone, string image, string picture)
        {
            phone.Send("tap " + image);
            phone.Send("answer Album");
            phone.Send("answer " + picture);
        }

        [Fact]
        public void CreditCardsAreAddedViewedEditedSearchedAndDeleted()
        {
            using (var phone = OpenCards("front.jpg", "back.jpg"))
            {
                phone.Send("tab Credit Card");
                phone.Send("tap Plus.png");
                foreach (var field in new[] { "CardName Gold", "BankName ABC", "CardHolderName John", "CardNumber 4111", "CardType Visa", "ValidFrom 1/24",
                    "ValidThru 3/29", "PIN 1234", "CVV 123", "UserName john", "Password pw1", "TranPassword tp1", "FSeqQn Pet?", "FAnswer Rex",
                    "SSeqQn City?", "SAnswer Paris", "Limit 5000" })
                    phone.Send("type txt" + field);
                PickPhoto(phone, "frontPhoto", "front.jpg");
                PickPhoto(phone, "backPhoto", "back.jpg");
                Assert.Contains("toast: 'Gold' has been saved succesfully.", phone.Send("tool saveIcon.png"));
                phone.Send("tap Plus.png");
                phone.Send("type txtCardName Silver");
                // Silver, saved after Gold, comes first, and each row carries its own delete icon.
                Assert.Matches(@"0: Silver \| deleteIcon.png\s+1: Gold", phone.Send("tool saveIcon.png"));
                // The search text Go hides Silver.
                Assert.DoesNotContain("Silver", phone.Send("type searchCreditCardBar Go"));

                // Index 0 is Gold, as the filtered list holds only it; selecting it opens a
                // read-only view with labels and images but no entries.
                var view = phone.Send("select lstCreditCardView 0");
                Assert.Contains("label lblViewSAnswer: Paris", view);
                Assert.Contains("label lblViewLimit: 5000", view);
                Assert.Contains("image backPhoto: " + phone.Data + "/Pictures/back.jpg", view);
                Assert.DoesNotContain("entry txt", view);
                // The edit form comes up filled with the stored values.
                Assert.Contains("entry txtFSeqQn: \"Pet?\"", phone.Send("tap EditIcon.png"));
                phone.Send("tap frontPhoto");
                phone.Send("answer Remove Photo");
                Assert.Contains("toast: Photo has been deleted succesfully.", phone.Send("answer Yes"));
                // After Yes, removing the photo writes an empty FrontPhotoPath to the database at
                // once, before the form is saved.
                Assert.Equal("", phone.Query<Model.CreditCard>("select * from CreditCard where CardName='Gold'").Single().FrontPhotoPath);
                phone.Send("type txtBankName XYZ");
                Assert.Contains("toast: 'Gold' has been updated succesfully.", phone.Send("tool saveIcon.png"));
                var gold = phone.Query<Model.CreditCard>("select * from CreditCard where CardName='Gold'").Single();
                Assert.Equal("XYZ", gold.BankName);
                // The update keeps the cleared front photo empty and the back photo path as
                // picked.
                Assert.Equal("", gold.FrontPhotoPath);
                Assert.Equal(phone.Data + "/Pictures/back.jpg", gold.BackPhotoPath);

                // Clearing the search shows both cards again, so index 0 is Silver.
                phone.Send("type searchCreditCardBar ");
                phone.Send("click deleteIcon.png 0");
                Assert.Contains("toast: 'Silver' deleted successfully", phone.Send("answer Yes"));
                Assert.Equal(new[] { "Gold" }, phone.Query<Model.CreditCard>("select * from CreditCard").Select(c => c.CardName));
            }
        }

        [Fact]
        public void CreditCardNeedsAUniqueNameAndAValidThru()
        {
            using (var phone = OpenCards())
            {
                phone.Send("tab Credit Card");
                phone.Send("tap Plus.png");
                // With no name, saving is refused with this toast.
                Assert.Contains("toast: Please enter Cardname.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtCardName Gold");
                phone.Send("type txtValidThru 13/25");
                // 13 is no month, so the date is refused even though the name is set.
                Assert.Contains("toast: '13/25' is not a valid Thru.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtValidThru 12/25");
                phone.Send("tool saveIcon.png");
                phone.Send("tap Plus.png");
                phone.Send("type txtCardName Gold");
                // A second card named Gold is refused when added.
                Assert.Contains("toast: 'Gold' already exists in Credit Card.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtCardName Silver");
                phone.Send("tool saveIcon.png");
                // Index 0 is Silver, the newest; renaming it to Gold while editing is refused as
                // well, so the name check also runs on update.
                phone.Send("select lstCreditCardView 0");
                phone.Send("tap EditIcon.png");
                phone.Send("type txtCardName Gold");
                Assert.Contains("toast: 'Gold' already exists in Credit Card.", phone.Send("tool saveIcon.png"));
                // Two rows prove that neither refused save stored anything.
                Assert.Equal(2, phone.Query<Model.CreditCard>("select * from CreditCard").Count);
            }
        }

        [Fact]
        public void DebitCardsAreAddedViewedEditedSearchedAndDeleted()
        {
            using (var phone = OpenCards("front.jpg", "back.jpg"))
            {
                // There is no tab command: the Debit Card tab is the one shown on opening.
                phone.Send("tap Plus.png");
                foreach (var field in new[] { "CardName Blue", "BankName ABC", "CardHolderName John", "CardNumber 4000", "ValidThru 3/29", "PIN 1234", "CVV 321" })
                    phone.Send("type txt" + field);
                // Here the card type comes from a picker rather than a typed entry, as on the
                // credit card.
                phone.Send("pick pkCardType RuPay");
                PickPhoto(phone, "frontPhoto", "front.jpg");
                PickPhoto(phone, "backPhoto", "back.jpg");
                Assert.Contains("toast: 'Blue' has been saved succesfully.", phone.Send("tool saveIcon.png"));
                phone.Send("tap Plus.png");
                phone.Send("type txtCardName Red");
                Assert.Matches(@"0: Red \| deleteIcon.png\s+1: Blue", phone.Send("tool saveIcon.png"));
                Assert.DoesNotContain("Red", phone.Send("type searchDebitCardBar Bl"));

                var view = phone.Send("select lstDebitCardView 0");
                Assert.Contains("label lblViewCardType: RuPay", view);
                Assert.Contains("label lblViewCVV: 321", view);
                phone.Send("tap EditIcon.png");
                // This time the back photo is removed; the front keeps its picked path through the
                // update.
                phone.Send("tap backPhoto");
                phone.Send("answer Remove Photo");
                phone.Send("answer Yes");
                phone.Send("type txtCardHolderName Jane");
                Assert.Contains("toast: 'Blue' has been updated succesfully.", phone.Send("tool saveIcon.png"));
                var blue = phone.Query<Model.DebitCard>("select * from DebitCard where CardName='Blue'").Single();
                Assert.Equal("Jane", blue.CardHolderName);
                Assert.Equal(phone.Data + "/Pictures/front.jpg", blue.FrontPhotoPath);
                Assert.Equal("", blue.BackPhotoPath);

                phone.Send("type searchDebitCardBar ");
                phone.Send("click deleteIcon.png 0");
                Assert.Contains("toast: 'Red' deleted successfully", phone.Send("answer Yes"));
                Assert.Equal(new[] { "Blue" }, phone.Query<Model.DebitCard>("select * from DebitCard").Select(c => c.CardName));
            }
        }

        [Fact]
        public void DebitCardNeedsAUniqueNameAndAValidThru()
        {
            using (var phone = OpenCards())
            {
                phone.Send("tap Plus.png");
                Assert.Contains("toast: Please enter Cardname.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtCardName Blue");
                // Month 1 to 12 without a leading zero, a slash, and a two-digit year from 15 to 40.
                foreach (var refused in new[] { "03/25", "13/25", "0/25", "3/2025", "3/14", "3/41", "325" })
                {
                    // Each refused value keeps the form open, so the next value is typed into the
                    // same field.
                    phone.Send("type txtValidThru " + refused);
                    Assert.Contains("toast: '" + refused + "' is not a valid Thru.", phone.Send("tool saveIcon.png"));
                }
                // 12/40 is the upper bound of both month and year, and it is accepted.
                phone.Send("type txtValidThru 12/40");
                Assert.Contains("toast: 'Blue' has been saved succesfully.", phone.Send("tool saveIcon.png"));
                phone.Send("tap Plus.png");
                phone.Send("type txtCardName Blue");
                // 1/15 is the lower bound and valid, so the duplicate name is what gets refused.
                phone.Send("type txtValidThru 1/15");
                Assert.Contains("toast: 'Blue' already exists in Debit Card.", phone.Send("tool saveIcon.png"));
                phone.Send("type txtCardName Red");
                // Renaming the same form to Red saves it, keeping the 1/15 typed before.
                Assert.Contains("toast: 'Red' has been saved succesfully.", phone.Send("tool saveIcon.png"));
                // Index 0 is Red, the newest.
                phone.Send("select lstDebitCardView 0");
                phone.Send("tap EditIcon.png");
                phone.Send("type txtCardName Blue");
                Assert.Contains("toast: 'Blue' already exists in Debit Card.", phone.Send("tool saveIcon.png"));
                // Ordered by ID, only the two accepted cards are stored, with both boundary dates
                // kept as typed.
                Assert.Equal(new[] { "12/40", "1/15" }, phone.Query<Model.DebitCard>("select * from DebitCard order by ID").Select(c => c.ValidThru));
            }
        }
    }
}

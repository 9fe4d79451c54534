/*
 * Tests the splash, sign-up, unlock, forgotten-passcode and menu flows from a fresh start, reading
 * each printed screen and, where something must be stored, the Registration table. Most tests use
 * Phone directly so they can act before or instead of the default registration; the restart tests
 * call Quit then Start on the same data folder, so the user saved on the first run is what the
 * second run finds.
 */
using Xunit;

namespace newDiary.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The splash is expected to open the sign-up page either by its Start button or after its
        /// timer.
        /// </summary>
        [Fact]
        public void SplashOpensSignUpAfterThreeSecondsOrOnItsButton()
        {
            using (var phone = new Phone())
            {
                Assert.Contains("button btnStart: Start", phone.Start());
                Assert.Contains("entry txtName", phone.Send("click Start"));
                phone.Send("type txtName John");
                // Waiting past the splash timer once sign-up is already open is expected to leave
                // the same page, with the typed name still in the entry.
                Assert.Contains("entry txtName: \"John\"", phone.Send("wait 4"));
            }
        }

        [Fact]
        public void RegisteringOpensTheMenuWithTheProfile()
        {
            using (var phone = new Phone("me.jpg"))
            {
                phone.Start();
                // Registers with the default name, passcode 1234 and answer Batman, plus an album
                // photo.
                var menu = phone.Register(photo: "me.jpg");
                Assert.Contains("toast: You have been been registered successfully.", menu);
                Assert.Contains("== Note ==", menu);
                Assert.Contains("label lblFullName: John", menu);
                Assert.Contains("image contactPhoto: " + phone.Data + "/Pictures/me.jpg", menu);
                var user = Assert.Single(phone.Query<Model.Registration>("select * from Registration"));
                Assert.Equal("Who was your childhood hero?", user.SeqQn);
                // The stored row holds the question text and the passcode string typed at sign-up.
                Assert.Equal("1234", user.Password);
            }
        }

        /// <summary>
        /// Each submit fills one more field, so every toast checks the next validation in the order
        /// the page applies them.
        /// </summary>
        [Fact]
        public void SignUpRefusesBlankOrMismatchedFields()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Send("wait 4");
                Assert.Contains("toast: Name cannot be Blank.", phone.Send("click Submit"));
                phone.Send("type txtName John");
                Assert.Contains("toast: Select Sequrity Question.", phone.Send("click Submit"));
                phone.Send("pick pkSelectQn Who was your childhood hero?");
                Assert.Contains("toast: Enter your Sequrity answer.", phone.Send("click Submit"));
                phone.Send("type txtAnswer Batman");
                Assert.Contains("toast: Enter passcode.", phone.Send("click Submit"));
                phone.Send("type txtPassword 12a4");
                // Typing "12a4" is expected to leave only two masked characters in the entry.
                Assert.Contains("entry txtPassword: \"**\"", phone.Screen);
                phone.Send("type txtPassword 1234");
                Assert.Contains("toast: Enter your Confirm passcode.", phone.Send("click Submit"));
                phone.Send("type txtConfirmPassword 4321");
                Assert.Contains("toast: Passcode and Confirm Passcode are not same.", phone.Send("click Submit"));
                phone.Send("type txtConfirmPassword 1234");
                Assert.Contains("toast: Enter correct answer.", phone.Send("click Submit"));
                // The test expects 99 to be refused as the verification answer.
                phone.Send("type txtVerification 99");
                Assert.Contains("toast: The answer which you have entererd is not correct.", phone.Send("click Submit"));
                // No row is expected after all the refused submits.
                Assert.Empty(phone.Query<Model.Registration>("select * from Registration"));
            }
        }

        [Fact]
        public void NextStartUnlocksOnlyWithThePasscode()
        {
            // After a restart the app is expected to show the unlock page with the registered name
            // rather than sign-up again.
            using (var phone = Phone.Registered())
            {
                phone.Quit();
                phone.Start();
                var unlock = phone.Send("wait 4");
                Assert.Contains("label lblFullName: John", unlock);
                Assert.DoesNotContain("txtConfirmPassword", unlock);
                phone.Send("type txtEnterPassword 9999");
                Assert.Contains("toast: Please enter valid Passcode.", phone.Send("click Unlock"));
                phone.Send("type txtEnterPassword 1234");
                Assert.Contains("== Note ==", phone.Send("click Unlock"));
            }
        }

        [Fact]
        public void ForgottenPasscodeIsResetWithTheSecretAnswer()
        {
            // Resets the passcode from the unlock page using the secret answer Register set, then
            // unlocks with the new passcode.
            using (var phone = Phone.Registered())
            {
                phone.Quit();
                phone.Start();
                phone.Send("wait 4");
                Assert.Contains("Secret Question:- Who was your childhood hero?", phone.Send("tap lblForgetPassword"));
                // Back is expected to return to the unlock page, whose button is btnValidate.
                Assert.Contains("button btnValidate: Unlock", phone.Send("click Back"));
                phone.Send("tap lblForgetPassword");
                phone.Send("type txtFogetAnswer Robin");
                Assert.Contains("toast: Please enter correct Secret Answer.", phone.Send("click btnUpdatePassword"));
                phone.Send("type txtFogetAnswer Batman");
                phone.Send("type txtNewPassword 5678");
                phone.Send("type txtConfirmNewPassword 5679");
                Assert.Contains("toast: New Passcode and Confirm passcode does not match.", phone.Send("click btnUpdatePassword"));
                phone.Send("type txtConfirmNewPassword 5678");
                phone.Send("type txtForgetVerification 0");
                Assert.Contains("toast: The Answer which you have entererd is not correct.", phone.Send("click btnUpdatePassword"));
                phone.Captcha("txtForgetVerification", "lblForgetVerification");
                // After the reset the unlock page is expected to be shown again, so
                // txtEnterPassword can be typed into next.
                Assert.Contains("toast: New Passcode has been reset successfully.", phone.Send("click btnUpdatePassword"));
                phone.Send("type txtEnterPassword 5678");
                Assert.Contains("== Note ==", phone.Send("click Unlock"));
            }
        }

        /// <summary>
        /// Menu entries 0 to 4 are expected to open the note, contact, card, bank account and
        /// settings pages.
        /// </summary>
        [Fact]
        public void MenuOpensEachPageAndTheProfilePhoto()
        {
            using (var phone = new Phone("me.jpg"))
            {
                phone.Start();
                phone.Register(photo: "me.jpg");
                Assert.Contains("search searchContactBar", phone.Send("select listView 1"));
                var cards = phone.Send("select listView 2");
                // The card page opens on the Debit Card tab, shown between asterisks; the tab
                // command switches to the credit list.
                Assert.Contains("tabs: *Debit Card* | Credit Card", cards);
                Assert.Contains("list lstDebitCardView", cards);
                Assert.Contains("list lstCreditCardView", phone.Send("tab Credit Card"));
                Assert.Contains("list lstBankAccountView", phone.Send("select listView 3"));
                Assert.Contains("label lblEditProfile: Edit Profile", phone.Send("select listView 4"));
                Assert.Contains("list lstNoteView", phone.Send("select listView 0"));
                // Tapping the profile photo is expected to show it full size, and back returns to
                // the note page.
                Assert.Contains("image imgDisplay: " + phone.Data + "/Pictures/me.jpg", phone.Send("tap contactPhoto"));
                Assert.Contains("== Note ==", phone.Send("back"));
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>Account and session jobs and the welcome and rating popups, from the app's start.</summary>
    public class AccountTests
    {
        /// <summary>An 8x6 PNG, left half red, right half blue: the picture in the device's gallery.</summary>
        static readonly byte[] Picture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAFElEQVR42mM4YWQER0jMEwwDKQEAfEY4QffFvDMAAAAASUVORK5CYII=");

        [Fact]
        public async Task SignUp_CreatesAccountAndWeddingThenWelcomes()
        {
            await using var phone = await Phone.StartAsync();
            var screen = phone.Tap("Start a Wedding");
            // The date defaults to a year and a day from today; 200 days is entered so that Home
            // shows "200 days".
            Assert.Contains($"<When is the wedding?: {DateTime.Today.AddYears(1).AddDays(1):yyyy-MM-dd}>", screen);
            Assert.Contains("Estimate is ok. You can change the date later.", screen);
            phone.Date("When is the wedding?", DateTime.Today.AddDays(200));
            phone.Tap("Next");
            phone.Type("First name", "Ann");
            phone.Tap("Dress");
            phone.Type("First name#2", "Bob");
            phone.Tap("Tuxedo or Suit#2");
            phone.Tap("Next");
            phone.Tap("I'm Ann");
            phone.Tap("Next");
            phone.Type("First name", "Ann");
            phone.Type("Last name", "Lee");
            phone.Type("Email", "ann@example.org");
            // Typing into the last field submits the form; the returned screen already carries the
            // welcome popup, with no Sign up tap.
            screen = phone.Type("Password", "secret1");

            Assert.Contains("Let's Get Started!\nYour wedding plan is now ready.", screen);
            screen = phone.Tap("OK");
            Assert.Contains("200 days until your wedding!", screen);
            Assert.Contains("*Home*", screen);
            Assert.Contains("Total Payments\n$0.00", screen);
            // Single: sign-up must send exactly one verify mail.
            Assert.Equal("ann@example.org", phone.Backend.ReadOutbox().Single(m => m.Kind == "verify").To);
            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Ann & Bob");
        }

        [Fact]
        public async Task SignUpChecks_NetworkMissingFieldsRoleCancelAndTakenEmail()
        {
            await using var phone = await Phone.StartAsync();
            // An account is made first so that the sign-up at the end collides with its email.
            phone.SignUp();
            LogOut(phone);

            // Offline before the first step: the network check runs before the date page opens.
            phone.Offline = true;
            var screen = phone.Tap("Start a Wedding");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to start a wedding.", screen);
            phone.Answer("OK");
            phone.Offline = false;

            phone.Tap("Start a Wedding");
            phone.WaitFor("When is the wedding?");
            phone.Tap("cancel_button.png");
            phone.WaitFor("Have an account? Log in");
            Assert.DoesNotContain("When is the wedding?", phone.Screen);

            phone.Tap("Start a Wedding");
            phone.Tap("Next");
            phone.Type("First name", "Ann");
            screen = phone.Tap("Next");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please enter the names and select the clothing preferences of the couple.", screen);
            phone.Answer("OK");
            phone.Tap("Dress");
            phone.Type("First name#2", "Bob");
            phone.Tap("Tuxedo or Suit#2");
            phone.Offline = true;
            screen = phone.Tap("Next");
            Assert.Contains("Please connect to the Internet to continue.", screen);
            phone.Answer("OK");
            phone.Offline = false;
            phone.Tap("Next");

            phone.WaitFor("- I'm Ann");
            // Next with no role chosen stays on the role page.
            screen = phone.Tap("Next");
            Assert.Contains("Select Your Role", screen);
            Assert.DoesNotContain("Create your account:", screen);
            phone.Tap("I'm Ann");
            phone.Tap("Next");

            phone.WaitFor("Create your account:");
            screen = phone.Tap("Sign up");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please fill in your name, email and password.", screen);
            phone.Answer("OK");
            phone.Type("First name", "Ann");
            phone.Type("Last name", "Lee");
            phone.Type("Email", "ann@example.org");
            // The password differs from the existing one, so the refusal rests on the email alone.
            phone.Type("Password", "other1");
            screen = phone.WaitFor("alert: Unable to Create Account");
            Assert.Contains("An account with this email already exists. Please log in.", screen);
        }

        [Fact]
        public async Task NewWeddingWithExistingAccount_LogInFromSignUpCreatesIt()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);

            var screen = StartWeddingWithExistingAccount(phone);
            Assert.Contains("Your wedding plan is now ready.", screen);
            phone.Tap("OK");
            phone.WaitFor("days until the wedding!");
            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Cat & Dan");
        }

        [Fact]
        public async Task LogIn_OneWeddingOpensIt()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);

            phone.LogIn("ann@example.org", "secret1");
            // Logging in loads the wedding, hence the longer wait.
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            var screen = phone.WaitFor("days until your wedding!");
            Assert.Contains("*Home*", screen);
        }

        [Fact]
        public async Task LogInChecks_MissingFieldsNetworkWrongPasswordAndExpiredAccount()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);

            phone.Tap("Have an account? Log in");
            var screen = phone.Tap("Log in");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please enter your email and password.", screen);
            phone.Answer("OK");

            phone.Type("Email", "ann@example.org");
            phone.Offline = true;
            screen = phone.Type("Password", "secret1");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to log in.", screen);
            phone.Answer("OK");
            phone.Offline = false;

            // Typing the password again replaces it and resubmits.
            phone.Type("Password", "wrong1");
            screen = phone.WaitFor("alert: Unable to Log In");
            Assert.Contains("The email or password is not correct.", screen);
            phone.Answer("OK");

            // The expiry is set while the login page is open; only the next attempt meets it.
            phone.Backend.MarkAccountExpired("ann@example.org");
            phone.Type("Password", "secret1");
            screen = phone.WaitFor("alert: Oops");
            Assert.Contains("Your account has expired.", screen);
        }

        [Fact]
        public async Task ChooseWedding_PickerAfterLogInThenSwitchWedding()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);
            // A second wedding on the same account makes the next login show the picker instead of
            // opening the only wedding.
            StartWeddingWithExistingAccount(phone);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
            LogOut(phone);

            phone.LogIn("ann@example.org", "secret1");
            var screen = phone.WaitFor("Select Wedding", 30);
            Assert.Contains("- Ann & Bob", screen);
            Assert.Contains("- Cat & Dan", screen);
            phone.Tap("Cat & Dan");
            phone.Tap("Done");
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("days until the wedding!");

            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Cat & Dan");
            screen = phone.Tap("Switch Wedding");
            Assert.Contains("Cat & Dan | ", screen);
            // Exactly one line may start with "- Cat & Dan", and it must be the one marked
            // selected.
            Assert.Contains("(selected)", screen.Split('\n').Single(l => l.StartsWith("- Cat & Dan")));
            phone.Tap("Ann & Bob");
            phone.Tap("Done");
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("days until your wedding!");
            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Ann & Bob");
        }

        [Fact]
        public async Task WeddingPicker_DoneWithoutChoiceStaysAndSameWeddingJustCloses()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);
            StartWeddingWithExistingAccount(phone);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
            LogOut(phone);

            phone.LogIn("ann@example.org", "secret1");
            phone.WaitFor("Select Wedding", 30);
            // Done with nothing chosen keeps the picker open and marks nothing.
            var screen = phone.Tap("Done");
            Assert.Contains("Select Wedding", screen);
            Assert.DoesNotContain("(selected)", screen);
            phone.Tap("Ann & Bob");
            phone.Tap("Done");
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");

            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Switch Wedding");
            phone.Tap("Switch Wedding");
            // Done on the wedding already open just returns to More, without reloading it or
            // showing the welcome popup.
            screen = phone.Tap("Done");
            Assert.Contains("# More", screen);
            Assert.DoesNotContain("Let's Get Started!", phone.Screen);
        }

        [Fact]
        public async Task ResetPassword_ToastAndMail()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);

            phone.Tap("Have an account? Log in");
            phone.Tap("Forgot your password?");
            phone.WaitFor("Reset your password:");
            phone.Type("Email", "ann@example.org");
            var screen = phone.WaitFor("toast: Password Reset: Please check your email.");
            // The toast shows while the login page with its Forgot link is still open.
            Assert.Contains("[Forgot your password?]", screen);
            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "reset");
            Assert.Equal("ann@example.org", mail.To);
            Assert.Contains("/account/reset?code=", mail.Body);
        }

        [Fact]
        public async Task LogOut_FromMoreEndsTheSession()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();

            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Log out");
            phone.Tap("Log out");
            var screen = phone.WaitFor("Have an account? Log in");
            Assert.DoesNotContain("*Home*", screen);
            // Waits so that a late message has time to appear; no line starting with "! " may show
            // after logout.
            Thread.Sleep(1000);
            Assert.DoesNotContain("\n! ", phone.Screen);

            // The session must not survive a restart after logging out.
            phone.Restart();
            phone.WaitFor("Have an account? Log in");
        }

        [Fact]
        public async Task StaySignedIn_RestartKeepsTheSessionAndRefreshesTheAccount()
        {
            await using var phone = await Phone.StartAsync();
            var screen = phone.SignUp();
            Assert.Contains("Please check your email and verify your email address.", screen);
            // The link is opened before the restart so that the refreshed account no longer asks
            // for verification.
            await OpenVerifyLinkAsync(phone);

            phone.Restart();
            screen = phone.WaitFor("days until your wedding!");
            Assert.Contains("*Home*", screen);
            Assert.DoesNotContain("Let's Get Started!", screen);
            // WaitWithout rather than a single check, because the reminder may stay on Home for a
            // moment after it appears.
            WaitWithout(phone, "verify your email address");
        }

        [Fact]
        public async Task RefreshRefused_ExpiredAccountOrEndedSessionLogsOut()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // The expiry is set on the backend only; the refresh at restart is what meets it and
            // logs out.
            phone.Backend.MarkAccountExpired("ann@example.org");
            phone.Restart();
            phone.WaitFor("Have an account? Log in", 20);

            phone.SignUp("bob@example.org");
            // The second instance deletes bob's account, ending the session that phone holds for
            // it; the restart's refresh is then refused.
            await using (var second = phone.StartAnother())
            {
                second.LogIn("bob@example.org", "secret1");
                second.WaitFor("Let's Get Started!", 30);
                second.Tap("OK");
                OpenAccount(second);
                DeleteAccount(second);
            }
            phone.Restart();
            phone.WaitFor("Have an account? Log in", 20);
        }

        [Fact]
        public async Task VerifyEmailReminder_OnHomeAndMoreOpensAccountEdit()
        {
            await using var phone = await Phone.StartAsync();
            var screen = phone.SignUp();
            Assert.Contains("You signed up as ann@example.org. Please check your email and verify your email address.", screen);

            screen = phone.Tap("You signed up as");
            Assert.Contains("Edit Account", screen);
            Assert.Contains("<Email: ann@example.org>", screen);
            phone.Back();

            phone.Tap("hamburger_icon.png");
            phone.WaitFor("# More");
            screen = phone.Tap("You signed up as");
            Assert.Contains("Edit Account", screen);
            Assert.Contains("<Email: ann@example.org>", screen);
        }

        [Fact]
        public async Task ChangeAccountInfo_SavesNamesAndPhone()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenAccount(phone);

            var screen = phone.Tap("Edit");
            Assert.Contains("<First name: Ann>", screen);
            Assert.Contains("<Last name: Lee>", screen);
            phone.Type("First name", "Anne");
            phone.Type("Phone", "555-0100");
            // Typing in Phone submits the edit, as the toast shows without a Done tap.
            screen = phone.WaitFor("toast: ValviRa: Account Updated");
            Assert.Contains("# Account Detail", screen);

            phone.Restart();
            phone.WaitFor("*Home*");
            OpenAccount(phone);
            phone.WaitFor("Anne Lee");
            screen = phone.Tap("Edit");
            Assert.Contains("<First name: Anne>", screen);
            Assert.Contains("<Phone: 555-0100>", screen);
        }

        [Fact]
        public async Task ChangeAccountInfoChecks_MissingNameTakenEmailAndRefusedSession()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            LogOut(phone);
            phone.SignUp("bob@example.org", first: "Bob");
            OpenAccount(phone);
            phone.Tap("Edit");

            // Emptying the first name and then typing in Phone submits with a missing name.
            phone.Type("First name", "");
            var screen = phone.Type("Phone", "");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please fill in your name and email.", screen);
            phone.Answer("OK");

            phone.Type("First name", "Bob");
            phone.Type("Email", "ann@example.org");
            phone.Tap("Done");
            screen = phone.WaitFor("alert: Unable to Update Your Account");
            Assert.Contains("Another account already uses this email address.", screen);
            phone.Answer("OK");

            // Switching back to the account's own email gets past the taken-email check, so the
            // expiry is what refuses the save.
            phone.Backend.MarkAccountExpired("bob@example.org");
            phone.Type("Email", "bob@example.org");
            phone.Tap("Done");
            screen = phone.WaitFor("alert: Oops");
            Assert.Contains("Your account has expired.", screen);
        }

        [Fact]
        public async Task ChangePassword_NewPasswordLogsIn()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenAccount(phone);

            phone.Tap("Change Your Password");
            phone.Type("Current Password", "secret1");
            phone.Type("New Password", "secret2");
            phone.Type("Retype New Password", "secret2");
            var screen = phone.WaitFor("toast: ValviRa: Password Updated");
            Assert.Contains("# Account Detail", screen);

            phone.Back();
            phone.Tap("Log out");
            phone.WaitFor("Have an account? Log in");
            phone.LogIn("ann@example.org", "secret2");
            phone.WaitFor("Let's Get Started!", 30);
        }

        [Fact]
        public async Task ChangePasswordChecks_MissingFieldMismatchAndWrongCurrentPassword()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenAccount(phone);
            phone.Tap("Change Your Password");

            phone.Type("Current Password", "secret1");
            // New Password is skipped, so the submit on Retype reports missing information.
            var screen = phone.Type("Retype New Password", "secret2");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please fill in your current password, new password and retype your new password.", screen);
            phone.Answer("OK");

            phone.Type("New Password", "secret2");
            // Differs only in case, so the comparison is case-sensitive.
            screen = phone.Type("Retype New Password", "Secret2");
            Assert.Contains("alert: Passwords Don't Match", screen);
            Assert.Contains("New password does not match the retype password field.", screen);
            phone.Answer("OK");

            // The new passwords match, so only the current password is wrong.
            phone.Type("Current Password", "wrong1");
            phone.Type("Retype New Password", "secret2");
            screen = phone.WaitFor("alert: Unable to Update Your Password");
            Assert.Contains("Your current password is not correct.", screen);
        }

        [Fact]
        public async Task DeleteAccount_PopupThenLoggedOutWithAlert()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenAccount(phone);

            // The first tap only opens the confirmation popup; Cancel leaves the account
            // untouched.
            var screen = phone.Tap("Delete Account");
            Assert.Contains("Are you sure you want to DELETE your account?", screen);
            screen = phone.Tap("Cancel");
            Assert.Contains("# Account Detail", screen);

            DeleteAccount(phone);
            phone.Answer("OK");
            // The deleted account can no longer log in.
            phone.LogIn("ann@example.org", "secret1");
            phone.WaitFor("The email or password is not correct.");
        }

        [Fact]
        public async Task DeleteAccountRefused_ShowsError()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // The second instance changes the email, so the first instance's delete is refused;
            // the refusal surfaces as the generic network error.
            await using (var second = phone.StartAnother())
            {
                second.LogIn("ann@example.org", "secret1");
                second.WaitFor("Let's Get Started!", 30);
                second.Tap("OK");
                OpenAccount(second);
                second.Tap("Edit");
                second.Type("Email", "ann.lee@example.org");
                second.Tap("Done");
                second.WaitFor("Account Updated");
            }

            OpenAccount(phone);
            phone.Tap("Delete Account");
            phone.Tap("Delete Account");
            var screen = phone.WaitFor("alert: Oops! An error occurred");
            Assert.Contains("Please check your network connection and try again.", screen);
        }

        [Fact]
        public async Task ChangeAvatar_GalleryPictureCroppedAndUploaded()
        {
            var picture = Path.Combine(Directory.CreateTempSubdirectory("valvira-picture-").FullName, "picture.png");
            File.WriteAllBytes(picture, Picture);
            await using var phone = await Phone.StartAsync("--picture", picture);
            phone.SignUp();
            OpenAccount(phone);

            phone.Tap("avatar_blank_profile.png");
            var screen = phone.WaitFor("toast: ValviRa: Image Updated");
            // The pick asks the gallery for any image type.
            Assert.Contains("GET_CONTENT typ=image/*", screen);
            // The avatar URL points to the local blob server and ends in .jpg; an empty match
            // fails below.
            var url = Regex.Match(screen, @"\[(http://127\.0\.0\.1:\d+/blobs/avatars/[^\]]+\.jpg)\]").Groups[1].Value;
            Assert.NotEmpty(url);
            using var http = new HttpClient();
            // The 8x6 gallery picture comes back as a 190 by 190 JPEG, so the app crops and
            // resizes whatever the source size.
            Assert.Equal((190, 190), JpegSize(await http.GetByteArrayAsync(url)));

            phone.Restart();
            phone.WaitFor("*Home*");
            OpenAccount(phone);
            phone.WaitFor("[" + url + "]");
        }

        [Fact]
        public async Task ChangeAvatarChecks_NetworkRefusedUploadAndCancelledPick()
        {
            var picture = Path.Combine(Directory.CreateTempSubdirectory("valvira-picture-").FullName, "picture.png");
            File.WriteAllBytes(picture, Picture);
            await using var phone = await Phone.StartAsync("--picture", picture);
            phone.SignUp();
            OpenAccount(phone);

            // The network check comes before the gallery pick, so no GET_CONTENT request may show.
            phone.Offline = true;
            var screen = phone.Tap("avatar_blank_profile.png");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet.", screen);
            Assert.DoesNotContain("GET_CONTENT", screen);
            phone.Answer("OK");
            phone.Offline = false;

            // With no gallery picture the pick returns nothing: no alert, no upload, and the blank
            // avatar stays.
            phone.SetStatic("Android.StandIn.DeviceData", "GalleryPicture", null);
            screen = phone.Tap("avatar_blank_profile.png");
            Assert.Contains("GET_CONTENT", screen);
            Thread.Sleep(1000);
            screen = phone.Screen;
            Assert.DoesNotContain("alert:", screen);
            Assert.DoesNotContain("Image Updated", screen);
            Assert.Contains("[avatar_blank_profile.png]", screen);

            // The picture is restored so that the pick succeeds and the upload itself meets the
            // expired account.
            phone.SetStatic("Android.StandIn.DeviceData", "GalleryPicture", picture);
            phone.Backend.MarkAccountExpired("ann@example.org");
            phone.Tap("avatar_blank_profile.png");
            screen = phone.WaitFor("alert: Oops");
            Assert.Contains("We weren't able to update your avatar image. /  / Please try again.", screen);
        }

        [Fact]
        public async Task NotificationPreferences_SavedAndDueRemindersSetOnStop()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Payments");
            phone.WaitFor("[Set Up Payments]");
            phone.Tap("Set Up Payments");
            phone.WaitFor("What currency?");
            // A payment due in 30 days is set up first so that a due reminder can be scheduled
            // when the app stops.
            phone.Type("Number of guests", "100");
            phone.Pick("Currency", "Euro (€)");
            phone.Tap("Done");
            phone.WaitFor("## Spending Summary");
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- Venue");
            phone.Tap("Venue");
            phone.Tap("Next");
            phone.WaitFor("Add New Payment");
            phone.Type("e.g. 100", "1000");
            phone.Tap("Due Date");
            phone.Date("Due Date", DateTime.Today.AddDays(30));
            phone.Tap("Add");
            phone.WaitFor("## Spending Summary");
            OpenAccount(phone);

            phone.Tap("Notification Preferences");
            var screen = phone.WaitFor("<Someone leaves: on>");
            // Seven notification switches start on; two are turned off, leaving the 5 checked
            // after logging back in.
            Assert.Equal(7, Regex.Matches(screen, ": on>").Count);
            phone.Toggle("Receive a message");
            phone.Toggle("Someone joins");
            phone.Tap("Done");
            phone.WaitFor("# Account Detail");

            phone.Back();
            phone.Tap("Log out");
            phone.LogIn("ann@example.org", "secret1");
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            OpenAccount(phone);
            phone.Tap("Notification Preferences");
            screen = phone.WaitFor("<Receive a message: off>");
            Assert.Contains("<Someone joins: off>", screen);
            Assert.Equal(5, Regex.Matches(screen, ": on>").Count);


            // Alarms are scheduled when the app stops, not when the preferences are saved.
            phone.Sleep();
            screen = phone.WaitFor("How is your planning going?");
            Assert.Contains($"alarm: {DateTime.Today.AddDays(7):yyyy-MM-dd} 09:00 ValviRa misses you. How is your planning going?", screen);
            // Only the form of the budget reminder is checked; its date is not fixed here.
            Assert.Matches(@"alarm: \d{4}-\d\d-\d\d 09:00 Set your budget", screen);
            Assert.Contains($"alarm: {DateTime.Today.AddDays(30):yyyy-MM-dd} 09:00 Payment due: Venue", screen);
        }

        [Fact]
        public async Task DueRemindersOff_NoAlarmsOnStop()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenAccount(phone);
            phone.Tap("Notification Preferences");
            phone.WaitFor("<A task or payment is due: on>");
            phone.Toggle("A task or payment is due");
            phone.Tap("Done");
            phone.WaitFor("# Account Detail");

            phone.Sleep();
            // Nothing is expected to appear, so a fixed wait gives late alarms time to show before
            // checking for their absence.
            Thread.Sleep(2000);
            Assert.DoesNotContain("alarm:", phone.Screen);
        }

        [Fact]
        public async Task WelcomePopup_AfterTheWeddingLoadsOnlyOnce()
        {
            await using var phone = await Phone.StartAsync();
            var screen = phone.SignUp();
            // SignUp has already dismissed the popup, so it is found in the screen history rather
            // than on the returned screen.
            var welcome = phone.Screens.First(s => s.Contains("Let's Get Started!"));
            Assert.Contains("# popup", welcome);
            Assert.Contains("Your wedding plan is now ready.", welcome);
            Assert.Contains("[OK]", welcome);
            // The welcome popup shows once per sign-up, and never after a restart.
            Assert.DoesNotContain("Let's Get Started!", screen);

            phone.Restart();
            phone.WaitFor("days until your wedding!");
            Thread.Sleep(1000);
            Assert.DoesNotContain("# popup", phone.Screen);
        }

        [Fact]
        public async Task RatingPrompt_RateNowOpensTheStorePage()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();

            // Settings can only be edited while the app is closed, so the restart carries the
            // change; 15 uses is enough to prompt.
            phone.Restart(data => SetSettings(data, ("usage_count", "15")));
            var screen = phone.WaitFor("Please Rate ValviRa");
            Assert.Contains("[Ask me again later]", screen);
            Assert.Contains("[No, I won't give a rating]", screen);
            screen = phone.Tap("Rate it now");
            Assert.Contains("store page opened: market://details?id=", screen);
            Assert.Contains("*Home*", screen);

            phone.Restart();
            phone.WaitFor("days until your wedding!");
            Thread.Sleep(1000);
            // After "Rate it now" the prompt never returns, while the More entry still opens the
            // store page.
            Assert.DoesNotContain("Please Rate ValviRa", phone.Screen);

            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Review ValviRa");
            screen = phone.Tap("Review ValviRa");
            Assert.Contains("store page opened: market://details?id=", screen);
        }

        [Fact]
        public async Task RatingPromptRules_LaterWaitsThreeDaysNeverStops()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // With the app installed 4 days ago and 3 uses, no prompt is due yet.
            phone.Restart(data => SetSettings(data, ("usage_count", "3"), ("date_installed", DateTime.UtcNow.AddDays(-4).ToString("o"))));
            phone.WaitFor("days until your wedding!");
            Thread.Sleep(1000);
            Assert.DoesNotContain("Please Rate ValviRa", phone.Screen);

            // The same state with the install moved to 6 days ago brings the prompt, so the age
            // threshold lies between 4 and 6 days here.
            phone.Restart(data => SetSettings(data, ("date_installed", DateTime.UtcNow.AddDays(-6).ToString("o"))));
            phone.WaitFor("Please Rate ValviRa");
            phone.Tap("Ask me again later");

            phone.Restart();
            phone.WaitFor("days until your wedding!");
            Thread.Sleep(1000);
            Assert.DoesNotContain("Please Rate ValviRa", phone.Screen);

            // A "later" answer 3.5 days back is old enough to ask again; the restart just before,
            // with a fresh answer, was not.
            phone.Restart(data => SetSettings(data, ("date_reminder", DateTime.UtcNow.AddDays(-3.5).ToString("o"))));
            phone.WaitFor("Please Rate ValviRa");
            var screen = phone.Tap("No, I won't give a rating");
            Assert.DoesNotContain("store page opened", screen);

            // After "No", even a 30-day-old reminder date brings no prompt.
            phone.Restart(data => SetSettings(data, ("date_reminder", DateTime.UtcNow.AddDays(-30).ToString("o"))));
            phone.WaitFor("days until your wedding!");
            Thread.Sleep(1000);
            Assert.DoesNotContain("Please Rate ValviRa", phone.Screen);
        }

        /// <summary>Opens the signed-in user's Account Detail page from Home (More → Your Account).</summary>
        static void OpenAccount(Phone phone)
        {
            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Your Account");
            phone.Tap("Your Account");
            // "Notification Preferences" appears only on Account Detail, so it marks that page as
            // open.
            phone.WaitFor("Notification Preferences");
        }

        /// <summary>More → Log out, from Home; ends on the logged-out page.</summary>
        static void LogOut(Phone phone)
        {
            phone.Tap("hamburger_icon.png");
            phone.WaitFor("Log out");
            phone.Tap("Log out");
            phone.WaitFor("Have an account? Log in");
        }

        /// <summary>Account Detail → Delete Account, confirmed; ends logged out with the alert open.</summary>
        static void DeleteAccount(Phone phone)
        {
            phone.Tap("Delete Account");
            // The second tap is the confirm button of the popup, which has the same label.
            phone.Tap("Delete Account");
            phone.WaitFor("alert: Your account has been deleted.");
            Assert.Contains("Have an account? Log in", phone.Screen);
        }

        /// <summary>
        /// From the logged-out page, starts a wedding of Cat and Dan and logs in as ann@example.org from the account
        /// page; answers the screen with the welcome popup.
        /// </summary>
        static string StartWeddingWithExistingAccount(Phone phone)
        {
            phone.Tap("Start a Wedding");
            phone.Tap("Next");
            phone.Type("First name", "Cat");
            phone.Tap("Dress");
            phone.Type("First name#2", "Dan");
            phone.Tap("Tuxedo or Suit#2");
            phone.Tap("Next");
            // Best man, not a partner, so this wedding's Home uses "the wedding".
            phone.WaitFor("- Best man");
            phone.Tap("Best man");
            phone.Tap("Next");
            phone.WaitFor("Create your account:");
            // Logging in from the account page attaches the new wedding to the existing account.
            phone.Tap("Have an account? Log in");
            phone.Type("Email", "ann@example.org");
            phone.Type("Password", "secret1");
            return phone.WaitFor("Let's Get Started!", 30);
        }

        /// <summary>Waits until the screen no longer shows the text; answers the screen.</summary>
        static string WaitWithout(Phone phone, string text, int seconds = 10)
        {
            // Polls every 100 ms until the text is gone or the time runs out; the final assert
            // fails if the text is still there.
            var until = DateTime.UtcNow.AddSeconds(seconds);
            var screen = phone.Screen;
            while (screen.Contains(text) && DateTime.UtcNow < until)
            {
                Thread.Sleep(100);
                screen = phone.Screen;
            }
            Assert.DoesNotContain(text, screen);
            return screen;
        }

        /// <summary>The user opens the verification link of the sign-up mail (in a browser).</summary>
        static async Task OpenVerifyLinkAsync(Phone phone)
        {
            // Takes the newest verify mail and the first URL in it, up to the next whitespace.
            var link = Regex.Match(phone.Backend.ReadOutbox().Last(m => m.Kind == "verify").Body, @"http\S+").Value;
            using var http = new HttpClient();
            Assert.Contains("is verified", await http.GetStringAsync(link));
        }

        /// <summary>Sets values in the app's settings file (while the app is closed): time and use, as they pass.</summary>
        static void SetSettings(string dataFolder, params (string Key, string Value)[] values)
        {
            // The settings file must already exist in the data folder, or the read throws. Listed
            // keys are set or added as JSON strings ("15", not 15); other keys are kept.
            var path = Path.Combine(dataFolder, "settings.json");
            var settings = JObject.Parse(File.ReadAllText(path));
            foreach (var (key, value) in values)
                settings[key] = value;
            File.WriteAllText(path, settings.ToString());
        }

        /// <summary>A JPEG's width and height, from its start-of-frame segment.</summary>
        static (int Width, int Height) JpegSize(byte[] jpeg)
        {
            // Walks the JPEG segments after the two-byte start marker. Each segment is 0xFF, a
            // type byte, then a big-endian length that counts its own two bytes but not the
            // marker. So the next segment starts at i + 2 + length; an APP0 segment at i = 2 with
            // length 16 moves i to 20. The bound keeps i + 8, the last byte read, inside the
            // array.
            for (var i = 2; i + 8 < jpeg.Length; i += 2 + (jpeg[i + 2] << 8 | jpeg[i + 3]))
            {
                // Types 0xC0 to 0xC2 are the baseline, extended and progressive frame headers.
                // After the length and a precision byte they hold the height (i + 5, i + 6) and
                // then the width (i + 7, i + 8), which is why the tuple reads them in swapped
                // order.
                if (jpeg[i + 1] >= 0xC0 && jpeg[i + 1] <= 0xC2)
                    return (jpeg[i + 7] << 8 | jpeg[i + 8], jpeg[i + 5] << 8 | jpeg[i + 6]);
            }
            // No frame header found; (0, 0) makes the 190 by 190 check fail rather than throw.
            return (0, 0);
        }
    }
}

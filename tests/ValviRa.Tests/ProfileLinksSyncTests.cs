using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Xunit.Sdk;

namespace ValviRa.Tests
{
    /// <summary>
    /// The wedding profile and its location search, the More screens, links from outside and inside
    /// the app and the background sync.
    /// </summary>
    public class ProfileLinksSyncTests
    {
        /// <summary>
        /// Other phones log in with these, so they have to be the signed-up account's credentials.
        /// </summary>
        const string Ann = "ann@example.org";
        const string Password = "secret1";

        [Fact]
        public async Task WeddingProfile_OwnerSavesNamesDateGuestsBudgetAndCurrency()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenMore(phone, "Wedding Profile");
            // A new wedding's profile starts in US dollars.
            Assert.Contains("<Currency: US Dollar ($)>", phone.WaitFor("<First name: Bob>"));

            // After this tap, role1 is stored as 2.
            phone.Tap("tux.png");
            phone.Type("Last name", "Lee");
            // The "#2" field is the second person's last name, stored as lastName2.
            phone.Type("Last name#2", "Ray");
            phone.Date("Wedding Date", new DateTime(2027, 6, 5));
            phone.Type("Budget amount", "20000");
            phone.Type("Number of guests", "120");
            phone.Pick("Currency", "Euro (€)");
            phone.Tap("Done#2");

            phone.WaitFor("# More");
            var wedding = WaitForRow(phone, "Wedding", w => (string)w["lastName2"] == "Ray");
            Assert.Equal("Lee", (string)wedding["lastName1"]);
            Assert.Equal(2, (int)wedding["role1"]);
            // The wedding date is stored as text starting with the ISO date.
            Assert.StartsWith("2027-06-05", (string)wedding["weddingDate"]);
            Assert.Equal(20000m, (decimal)wedding["budget"]);
            Assert.Equal(120, (int)wedding["guestCount"]);
            Assert.Equal("EUR", (string)wedding["currency"]);
        }

        [Fact]
        public async Task WeddingProfile_BlankNameIsRefusedWithItsMessage()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenMore(phone, "Wedding Profile");
            phone.WaitFor("<First name: Bob>");

            // A single space counts as a blank name.
            phone.Type("First name#2", " ");
            var screen = phone.Tap("Done#2");

            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please enter the names and select the clothing preferences of the couple.", screen);
            phone.Answer("OK");
            Assert.Contains("# Wedding Profile", phone.Screen);
            // The refused edit never reaches the backend; name2 keeps its old value.
            Assert.Equal("Bob", (string)Row(phone, "Wedding", w => true)["name2"]);
        }

        [Fact]
        public async Task LocationSearch_ByNameThenByTheDevicesCurrentLocation()
        {
            await using var phone = await Phone.StartAsync("--location", "30.2672,-97.7431,78701");
            phone.SignUp();
            OpenMore(phone, "Wedding Profile");
            phone.WaitFor("<First name: Bob>");

            phone.Tap("(Where is the wedding?)");
            phone.WaitFor("Use Current Location");
            phone.Type("Enter a city", "Port");
            // Results within the country show region, county and country. The wait and the assert
            // both need the same screen of results.
            var screen = phone.WaitFor("- Portland | Maine");
            Assert.Contains("- Portland | Oregon, Multnomah, United States", screen);
            phone.Tap("Portland | Oregon");
            // The chosen city shows with its state abbreviation.
            phone.WaitFor("Portland, OR");

            // Tapping the chosen location reopens the search.
            phone.Tap("Portland, OR");
            phone.WaitFor("Use Current Location");
            phone.Tap("Use Current Location");
            phone.WaitFor("Austin, TX");
            phone.Tap("Done#2");

            var wedding = WaitForRow(phone, "Wedding", w => (string)w["city"] == "Austin");
            Assert.Equal("TX", (string)wedding["region"]);
            Assert.Equal("US", (string)wedding["country"]);
        }

        [Fact]
        public async Task LocationSearch_BlankTextFindsNothingOutsideTheUsTheRegionIsItsNameAndOfflineSelectionIsRefused()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenMore(phone, "Wedding Profile");
            phone.WaitFor("<First name: Bob>");
            phone.Tap("(Where is the wedding?)");
            phone.WaitFor("Use Current Location");

            // Whitespace-only text lists no results.
            phone.Type("Enter a city", " ");
            Assert.DoesNotContain("- ", phone.Screen);

            phone.Type("Enter a city", "Lond");
            phone.WaitFor("- London");
            // Results already listed still show offline, but choosing one needs the network.
            phone.Offline = true;
            var screen = phone.Tap("London");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to continue.", screen);
            phone.Answer("OK");
            Assert.Contains("# Choose Location", phone.Screen);

            phone.Offline = false;
            phone.Tap("London");
            // Outside the country, the region is shown by its name rather than an abbreviation.
            phone.WaitFor("London, England");
        }

        [Fact]
        public async Task WeddingProfile_IsReadOnlyForATeamMemberWhoIsNotTheOwner()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // Only an owner with a verified email can invite, so the invitation comes from the
            // verified phone.
            await using var owner = await VerifiedPhoneAsync(phone);
            var link = Invite(owner, "Cat", "cat@example.org");
            await using var member = owner.StartAnother();
            Join(member, link, "secret2");

            OpenMore(member, "Wedding Profile");
            var screen = member.WaitFor("<First name: Bob> (disabled)");
            Assert.Contains("<Currency: US Dollar ($)> (disabled)", screen);
            // The read-only profile has no Done button.
            Assert.DoesNotContain("\n[Done]", screen);
            member.Tap("(Where is the wedding?)");
            member.Tap("Done");
            // The pause gives any navigation time to happen before asserting that none did.
            Thread.Sleep(500);
            Assert.Contains("# Wedding Profile", member.Screen);
        }

        [Fact]
        public async Task ActivityFeed_ShowsWhatWasDoneAndOpensTheItem()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            CompleteTask(phone, "Book the venue");
            // A sleep and resume round trip brings the completed task into the feed before it is
            // opened.
            phone.Sleep();
            phone.Resume();

            OpenMore(phone, "Recent Planning Activity");
            phone.WaitFor("- You marked the task complete: Book the venue");
            phone.Tap("You marked the task complete: Book the venue");

            var screen = phone.WaitFor("# Task Details");
            Assert.Contains("[Book the venue]", screen);
            Assert.Contains("[checkbox_checked.png]", screen);
        }

        [Fact]
        public async Task HomeActivityCard_NeedsAVerifiedEmail_AndAnItemThatIsGoneOpensNothing()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // Without a verified email, the card shows a message instead of the feed.
            var screen = phone.Tap("Recent Activity");
            Assert.Contains("Please verify your email to view recent activity.", screen);
            phone.Answer("OK");

            // The task is completed and then deleted, so its completion entry names an item that
            // is gone.
            CompleteTask(phone, "Book the venue");
            phone.Tap("Completed");
            phone.WaitFor("Book the venue");
            phone.Tap("Book the venue");
            phone.WaitFor("# Task Details");
            phone.Tap("trash_button.png");
            phone.Answer("Delete Task");
            phone.WaitFor("No Tasks Found");

            // A fresh log-in on another phone is what carries the verified email.
            await using var verified = await VerifiedPhoneAsync(phone);
            verified.Tap("Recent Activity");
            verified.WaitFor("- You deleted the task: Book the venue");
            // Tapping the entry of the deleted task leaves the feed open; the pause lets any
            // navigation happen first.
            verified.Tap("You marked the task complete: Book the venue");
            Thread.Sleep(1000);
            Assert.Contains("# Activity", verified.Screen);
        }

        [Fact]
        public async Task Export_APaidWeddingWithAVerifiedEmailGetsItsCsvFilesByMail()
        {
            await using var first = await Phone.StartAsync();
            first.SignUp();
            // Premium is granted before the verified phone logs in, so that phone sees it from the
            // start.
            first.Backend.GrantPremium(WeddingId(first), 0);
            await using var phone = await VerifiedPhoneAsync(first);

            OpenMore(phone, "Export Wedding Data");
            phone.WaitFor("We will send your data in CSV file format for your tasks, vendors, payments and notes.");
            var screen = phone.Tap("Export CSV files");

            // The toast may already be on the tap's screen; otherwise it is waited for.
            screen = screen.Contains("toast:") ? screen : phone.WaitFor("toast:");
            Assert.Contains("toast: ValviRa: We have sent your files. Please check your email.", screen);
            phone.WaitFor("# More");
            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "export");
            Assert.Equal(Ann, mail.To);
            // The attachment names are sorted so the check does not depend on their order.
            Assert.Equal(new[] { "notes.csv", "payments.csv", "tasks.csv", "vendors.csv" }, mail.Attachments.Keys.OrderBy(k => k));
            Assert.Contains("Book the venue", mail.Attachments["tasks.csv"]);
        }

        [Fact]
        public async Task Export_UnpaidOffersPremiumWhichTheStoreRefuses_AndAnUnverifiedEmailIsRefused()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // The premium page fills its own buttons; the export page after it still offers its purchase.
            OpenMore(phone, "ValviRa Premium");
            phone.WaitFor("[Premium + 1 invitation]");
            phone.Back();
            phone.Tap("Export Wedding Data");
            var screen = phone.WaitFor("[ValviRa Premium]");
            Assert.Contains("To enable export, please purchase ValviRa Premium.", screen);
            Assert.Contains("One-time charge. Includes Export.", screen);
            Assert.DoesNotContain("[Export CSV files]", screen);

            phone.Tap("ValviRa Premium");
            // Neither tap, before or after test purchases are allowed, completes a purchase.
            phone.AllowTestPurchases = true;
            phone.Tap("ValviRa Premium");
            Thread.Sleep(1000);
            screen = phone.Screen;
            Assert.Contains("[ValviRa Premium]", screen);
            // All screens seen are joined, so even a brief "Thank you!" would fail the test.
            Assert.DoesNotContain("Thank you!", string.Concat(phone.Screens));
            Assert.False((bool)Row(phone, "Wedding", w => true)["isPaid"]);

            // The grant is made in the backend; the sleep and resume let the app pick it up.
            phone.Backend.GrantPremium(WeddingId(phone), 0);
            phone.Back();
            phone.Back();
            phone.Sleep();
            phone.Resume();
            OpenMore(phone, "Export Wedding Data");
            phone.WaitFor("[Export CSV files]");
            screen = phone.Tap("Export CSV files");
            // Premium alone is not enough: an unverified email still blocks export, and no export
            // mail is sent.
            Assert.Contains("Please verify your email to export your wedding project.", screen);
            Assert.DoesNotContain(phone.Backend.ReadOutbox(), m => m.Kind == "export");
        }

        [Fact]
        public async Task PremiumPage_NeedsTheNetwork_ShowsTheCatalogue_AndAPurchaseLeavesTheWeddingUnpaid()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Offline = true;
            // Offline, the premium page is refused before it opens.
            var screen = OpenMore(phone, "ValviRa Premium");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to continue.", screen);
            phone.Answer("OK");
            phone.Offline = false;
            phone.Tap("ValviRa Premium");
            screen = phone.WaitFor("[Premium + 5 invitations]");
            Assert.Contains("ValviRa Premium", screen);
            Assert.Contains("[Premium + 1 invitation]", screen);
            Assert.Contains("web: <p><b>ValviRa Premium</b> unlocks export", screen);

            phone.Tap("Premium + 1 invitation");
            Thread.Sleep(1000);
            Assert.Contains("[Premium + 1 invitation]", phone.Screen);
            Assert.DoesNotContain("Thank you!", string.Concat(phone.Screens));
            Assert.False((bool)Row(phone, "Wedding", w => true)["isPaid"]);
        }

        [Fact]
        public async Task About_Acknowledgements_Help_AndReview()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenMore(phone, "About ValviRa");
            var screen = phone.WaitFor("[Version 1.0]");
            Assert.Contains("web: <p>ValviRa helps you plan your wedding", screen);
            phone.Tap("Acknowledgements");
            // The page must have finished loading.
            screen = phone.WaitFor("web: https://planner.example/app/v1.0/acknowledgements-android.php");
            Assert.DoesNotContain("Loading...", screen);
            phone.Back();
            phone.Back();

            Assert.Contains("handed to another app: VIEW https://app-site.example/help", phone.Tap("Need Help?"));
            Assert.Contains("store page opened: market://details?id=", phone.Tap("Review ValviRa"));
        }

        [Fact]
        public async Task Links_AnInvitationLinkOpensTheAcceptPage_AndABusinessLinkOpensTheBusiness()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            await using var owner = await VerifiedPhoneAsync(phone);
            var link = Invite(owner, "Cat", "cat@example.org");
            Assert.StartsWith("https://www.valvira.example/app/shared/acceptInvitation?code=", link);

            await using var invitee = owner.StartAnother();
            invitee.WaitFor("Start a Wedding");
            invitee.Link(link);
            var screen = invitee.WaitFor("We found your wedding code to join the wedding planning.");
            Assert.Contains("cat@example.org", screen);
            invitee.Type("Password", "secret2");
            invitee.WaitFor("Let's Get Started!", 30);

            // This closes More so that links are handled from Home.
            owner.Tap("cancel_button.png");
            // A business link in the app's own scheme opens that business's page.
            owner.Link("valvira://business/B1001");
            screen = owner.WaitFor("# Rose City Photo");
            Assert.Contains("(503) 555-0101", screen);
        }

        [Fact]
        public async Task Links_AcceptPathSignsOutAnotherUser_UnknownCodesAndOtherLinksDoNothing()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            await using var owner = await VerifiedPhoneAsync(phone);
            var code = Invite(owner, "Cat", "cat@example.org").Split("code=")[1];
            owner.Tap("cancel_button.png");

            // An unknown code leaves the app where it was.
            owner.Link("https://www.valvira.example/accept/NOSUCHCODE");
            Thread.Sleep(1000);
            Assert.Contains("*Home*", owner.Screen);
            // A valid code under any other path is ignored too.
            owner.Link("https://www.valvira.example/app/shared/somethingElse?code=" + code);
            Thread.Sleep(1000);
            Assert.Contains("*Home*", owner.Screen);

            // The accept path with a valid code opens the accept page even while someone is signed
            // in.
            owner.Link("https://www.valvira.example/accept/" + code);
            var screen = owner.WaitFor("We found your wedding code to join the wedding planning.");
            Assert.Contains("cat@example.org", screen);
            // Cancelling there ends signed out, on the start screen.
            owner.Tap("cancel_button.png");
            owner.WaitFor("[Start a Wedding]");
        }

        [Fact]
        public async Task ReminderTaps_OpenThePaymentAndTheTaskTheyName()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPaymentsAndAdd(phone, "Venue", DateTime.Today.AddDays(2));
            // Going to the background sets the reminder alarms.
            phone.Sleep();

            WaitForReminder(phone, "Payment due: Venue");
            phone.Do("notification Payment due: Venue");
            var screen = phone.WaitFor("# Payment Details");
            Assert.Contains("€1,000.00", screen);

            // The task reminder needs another trip to the background before it is waited for.
            phone.Sleep();
            WaitForReminder(phone, "Set your budget");
            phone.Do("notification Set your budget");
            screen = phone.WaitFor("# Task Details");
            Assert.Contains("[Set your budget]", screen);
        }

        [Fact]
        public async Task FeedLinks_APaymentOpensOnlyWithPaymentAccess()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            await using var owner = await VerifiedPhoneAsync(phone);
            SetUpPaymentsAndAdd(owner, "Venue", DateTime.Today.AddDays(30));
            owner.Sleep();
            owner.Resume();
            OpenMore(owner, "Recent Planning Activity");
            owner.WaitFor("- You added a payment for Venue");
            owner.Tap("You added a payment for Venue");
            owner.WaitFor("# Payment Details");
            owner.Back();
            owner.Back();
            owner.Tap("cancel_button.png");

            // This flips Payments access off, from its default of on.
            var link = Invite(owner, "Cat", "cat@example.org", "Can they access Payments?");
            await using var member = owner.StartAnother();
            Join(member, link, "secret2");
            // Without Payments access, the member has no Payments tab.
            Assert.DoesNotContain("Payments", member.Screen);
            OpenMore(member, "Recent Planning Activity");
            member.WaitFor("- Ann added a payment for Venue");
            member.Tap("Ann added a payment for Venue");
            // The payment entry opens nothing for this member; the pause lets any navigation
            // happen first.
            Thread.Sleep(1000);
            Assert.Contains("# Activity", member.Screen);
        }

        [Fact]
        public async Task FeedLinks_OpenTheGuestEventAndTheGuestParty_AGroupHasNoPage()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Guest List");
            phone.WaitFor("[Add an Event]");
            phone.Tap("Add an Event");
            phone.WaitFor("Bob's co-workers");
            phone.Type("Event Name", "Reception");
            phone.Tap("Done");
            phone.WaitFor("[Reception]");
            phone.Tap("green_plus_button_toolbar.png");
            phone.Answer("Add new guest manually");
            phone.WaitFor("How many people in the party?");
            phone.Type("First name", "Dan");
            phone.Type("Last name", "Fox");
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            phone.Tap("Done");
            phone.WaitFor("1 Not Yet Invited");
            phone.Sleep();
            phone.Resume();

            OpenMore(phone, "Recent Planning Activity");
            phone.WaitFor("- You added the Dan Fox party to the Reception event");
            // An event entry opens the event, where the new party counts as 1 not yet invited.
            phone.Tap("You added the Reception event");
            var screen = phone.WaitFor("# Event Details");
            Assert.Contains("Not Yet Invited\n1", screen);
            phone.Back();
            // A party entry opens that party's guest edit page.
            phone.Tap("You added the Dan Fox party to the Reception event");
            screen = phone.WaitFor("# Edit Guests");
            Assert.Contains("<RSVP Status: Has not responded>", screen);
            phone.Back();
            // A group entry has no page, so the feed stays open.
            phone.Tap("You added the Ann's family group to the Reception event");
            Thread.Sleep(1000);
            Assert.Contains("# Activity", phone.Screen);
        }

        [Fact]
        public async Task BackgroundSync_SleepPushesWhatWaitedOffline_AndTheOtherDeviceGetsItOnResume()
        {
            await using var first = await Phone.StartAsync();
            first.SignUp();
            await using var second = first.StartAnother();
            second.LogIn(Ann, Password);
            second.WaitFor("Let's Get Started!", 30);
            second.Tap("OK");

            first.Offline = true;
            // Offline, the completion stays on this phone.
            CompleteTask(first, "Book the venue");
            Thread.Sleep(1000);
            // After a second, the backend still holds the task as not completed.
            Assert.False((bool)Row(first, "Task", t => (string)t["name"] == "Book the venue")["completed"]);
            first.Offline = false;
            // Going to the background pushes what waited while offline.
            first.Sleep();
            WaitForRow(first, "Task", t => (string)t["name"] == "Book the venue" && (bool)t["completed"]);
            // The same push also writes the device's row and a usage log.
            WaitUntil(() => State(first)["Devices"].AsObject().Count > 0 && State(first)["UsageLogs"].AsArray().Count > 0);

            // The other phone gets the change when it resumes.
            second.Sleep();
            second.Resume();
            second.Tap("Tasks");
            second.Tap("Completed");
            second.WaitFor("Book the venue");

            // Each device's push token, made on its install, is registered for the account and is in its Devices row.
            WaitUntil(() => State(first) is var state && state["Accounts"][0]["PushTokens"].AsObject() is var tokens && tokens.Count == 2
                && tokens.All(t => (string)state["Devices"][t.Key]?["pushToken"] == (string)t.Value));
        }

        /// <summary>Opens the More menu from the tabs and taps one of its rows.</summary>
        static string OpenMore(Phone phone, string row)
        {
            phone.Tap("hamburger_icon.png");
            phone.WaitFor(row);
            return phone.Tap(row);
        }

        /// <summary>Completes a task on the Tasks tab and declines the vendor prompt that may follow.</summary>
        static void CompleteTask(Phone phone, string task)
        {
            phone.Tap("Tasks");
            phone.WaitFor(task);
            var screen = phone.Tap("checkbox_unchecked.png @ " + task);
            // Completing a task may open a vendor prompt; it is dismissed so callers land on the
            // task list.
            if (screen.Contains("# popup"))
                phone.Tap("Cancel");
        }

        /// <summary>Time passes, alarm after alarm, until the reminder shows.</summary>
        static void WaitForReminder(Phone phone, string text)
        {
            // Going to the background sets the alarms after a few store reads; until then none is set.
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!phone.Do("").Contains("notification: ValviRa: " + text))
            {
                // Fails after 10 s without the reminder.
                Assert.True(DateTime.UtcNow < until, "No reminder " + text);
                try
                {
                    // Before the alarms are set, "wait" fails as an assertion. Catching it lets
                    // the loop retry until they exist or time runs out.
                    phone.Do("wait");
                }
                catch (XunitException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>Payments tab → Set Up Payments (100 guests, euro) → "+" → a payment of 1000 to the vendor, due on the date.</summary>
        static void SetUpPaymentsAndAdd(Phone phone, string vendor, DateTime due)
        {
            phone.Tap("Payments");
            phone.WaitFor("[Set Up Payments]");
            phone.Tap("Set Up Payments");
            phone.WaitFor("What currency?");
            phone.Type("Number of guests", "100");
            phone.Pick("Currency", "Euro (€)");
            phone.Tap("Done");
            phone.WaitFor("## Spending Summary");
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- " + vendor);
            phone.Tap(vendor);
            phone.Tap("Next");
            phone.WaitFor("Add New Payment");
            phone.Type("e.g. 100", "1000");
            phone.Tap("Due Date");
            phone.Date("Due Date", due);
            phone.Tap("Add");
            phone.WaitFor("| " + vendor + " | €1,000.00");
        }

        /// <summary>
        /// Ann opens the verification link of her mail, then logs in on another phone, which learns that her email is
        /// verified; it ends on Home.
        /// </summary>
        static async Task<Phone> VerifiedPhoneAsync(Phone phone)
        {
            // The latest verify mail for the account is used, in case several were sent.
            var mail = phone.Backend.ReadOutbox().Last(m => m.Kind == "verify" && m.To == Ann);
            var link = Regex.Match(mail.Body, @"http\S+/account/verify\?code=\S+").Value;
            using (var http = new HttpClient())
                (await http.GetAsync(link)).EnsureSuccessStatusCode();
            // The app learns of the verification only at log-in, so a new phone logs in rather
            // than reusing this one.
            var verified = phone.StartAnother();
            verified.LogIn(Ann, Password);
            verified.WaitFor("Let's Get Started!", 30);
            verified.Tap("OK");
            verified.WaitFor("*Home*");
            return verified;
        }

        /// <summary>
        /// The owner, with a verified email, invites someone from More, flipping the given switches; answers the
        /// link of the invitation mail.
        /// </summary>
        static string Invite(Phone owner, string first, string email, params string[] toggles)
        {
            OpenMore(owner, "Invite Others to Plan");
            owner.WaitFor("[Send Invitation]");
            owner.Type("First name", first);
            owner.Type("Last name", "Poe");
            owner.Type("Email", email);
            // Switches are flipped before the role is picked, which closes the form with Done.
            foreach (var toggle in toggles)
                owner.Toggle(toggle);
            owner.Tap("Role");
            owner.WaitFor("Friend of Ann");
            owner.Tap("Friend of Ann");
            owner.Tap("Done");
            owner.WaitFor("[Friend of Ann]");
            owner.Tap("Send Invitation");
            owner.WaitFor("# More");
            var mail = owner.Backend.ReadOutbox().Last(m => m.Kind == "invitation" && m.To == email);
            // The first https link with a code in the invitation mail.
            return Regex.Match(mail.Body, @"https://\S+code=\S+").Value;
        }

        /// <summary>A signed-out phone follows the invitation link and joins with a new password; ends on Home.</summary>
        static void Join(Phone phone, string link, string password)
        {
            phone.WaitFor("Start a Wedding");
            phone.Link(link);
            phone.WaitFor("We found your wedding code");
            phone.Type("Password", password);
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
        }

        /// <summary>The backend's saved state (state.json in its data folder).</summary>
        static JsonNode State(Phone phone) =>
            JsonNode.Parse(File.ReadAllText(Path.Combine(phone.Backend.DataFolder, "state.json")));

        /// <summary>
        /// Gives null when no row matches, which the waits poll on.
        /// </summary>
        static JsonNode Row(Phone phone, string table, Func<JsonNode, bool> match) =>
            State(phone)["Tables"][table].AsObject().Select(r => r.Value).FirstOrDefault(match);

        static JsonNode WaitForRow(Phone phone, string table, Func<JsonNode, bool> match)
        {
            JsonNode row = null;
            // The assignment inside the condition keeps the row that finally matched.
            WaitUntil(() => (row = Row(phone, table, match)) != null);
            return row;
        }

        static void WaitUntil(Func<bool> condition, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < until)
                Thread.Sleep(100);
            // The condition is checked once more after the deadline, so a success on the last pass
            // still passes.
            Assert.True(condition(), $"The backend did not get there within {seconds} s.");
        }

        /// <summary>
        /// The first wedding row; these tests have a single wedding.
        /// </summary>
        static string WeddingId(Phone phone) => (string)Row(phone, "Wedding", w => true)["id"];
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>Home, quick add, tasks, calendar, ideas and advice, and notes from the app's start.</summary>
    public class HomeTaskTests
    {
        /// <summary>
        /// Dates on screen use the long date pattern of the phone's region; expected strings must
        /// be formatted the same way or they won't match.
        /// </summary>
        static string Long(DateTime date) => date.ToString("D", Phone.Region);

        /// <summary>The wedding date a sign-up keeps when the date page is left as it opens.</summary>
        static readonly DateTime DefaultWeddingDate = DateTime.Today.AddYears(1).AddDays(1);

        /// <summary>A standard task's due date (daysBefore in the backend's standard timeline).</summary>
        static DateTime Due(int daysBefore) => DefaultWeddingDate.AddDays(-daysBefore);

        /// <summary>Signs up as A1 does, with the wedding date and own role given; closes the welcome popup, ends on Home.</summary>
        static string SignUpWith(Phone phone, DateTime weddingDate, string role, string email)
        {
            phone.WaitFor("Start a Wedding");
            phone.Tap("Start a Wedding");
            phone.WaitFor("When is the wedding?");
            // The date must be set before Next, or the page's opening date is kept as the wedding
            // date.
            phone.Date("When is the wedding?", weddingDate);
            phone.Tap("Next");
            phone.Type("First name", "Ann");
            phone.Tap("Dress");
            // "#2" picks the second field with the same label, which here is the second partner's.
            phone.Type("First name#2", "Bob");
            phone.Tap("Tuxedo or Suit#2");
            phone.Tap("Next");
            // The role list only appears after the page loads, so wait before tapping.
            phone.WaitFor(role);
            phone.Tap(role);
            phone.Tap("Next");
            phone.Type("First name", "Cy");
            phone.Type("Last name", "Lee");
            phone.Type("Email", email);
            phone.Type("Password", "secret1");
            // Sign-up goes through the backend and can take a while, hence the longer wait.
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            return phone.WaitFor("*Home*");
        }

        /// <summary>Opens a task from the Tasks tab (By Date, else Completed) and waits for its vendor row to load.</summary>
        static string OpenTask(Phone phone, string name, string segment = "By Date")
        {
            phone.Tap("Tasks");
            phone.Tap(segment);
            phone.WaitFor(name);
            phone.Tap(name);
            // The details page counts as loaded once "Notes" is shown.
            return phone.WaitFor("Notes");
        }

        /// <summary>The id of the phone's (only) wedding, as the backend keeps it.</summary>
        static string WeddingId(Phone phone)
        {
            var state = JObject.Parse(File.ReadAllText(Path.Combine(phone.Backend.DataFolder, "state.json")));
            // Single throws unless the backend holds exactly one wedding, so this only holds for a
            // phone with no second account signed up. The property name is the id.
            return ((JObject)state["Tables"]["Wedding"]).Properties().Single().Name;
        }

        /// <summary>Payments tab → Set Up Payments → budget, guests, currency → Done.</summary>
        static void SetUpPayments(Phone phone, string budget)
        {
            phone.Tap("Payments");
            phone.WaitFor("[Set Up Payments]");
            phone.Tap("Set Up Payments");
            phone.WaitFor("What currency?");
            phone.Type("Budget amount", budget);
            phone.Type("Number of guests", "80");
            phone.Pick("Currency", "Euro (€)");
            phone.Tap("Done");
            phone.WaitFor("## Spending Summary");
        }

        [Fact]
        public async Task Home_CountdownProgressCardsAndTicks()
        {
            await using var phone = await Phone.StartAsync();
            var home = phone.SignUp();
            // The default wedding is a year and a day ahead, so the count is 366 or 367 depending
            // on whether a 29 February falls between.
            Assert.Contains($"{(DefaultWeddingDate - DateTime.Today).Days} days until your wedding!", home);
            Assert.Contains("You signed up as ann@example.org. Please check your email and verify your email address.", home);
            Assert.Contains("0%\n25 tasks to do\n0 tasks completed\n26 vendors to hire\nInvite Others to Plan", home);
            Assert.Contains($"Next Task to Do\nSet your budget\n{Long(Due(360))}", home);
            Assert.DoesNotContain("Last Completed Task", home);
            Assert.Contains("Total Payments", home);
            Assert.Contains("Set Up Payments\nNext Vendor to Hire\nBakery\nRecent Activity\nUpgrade to Premium", home);

            // A task renamed on the Tasks tab shows renamed on the card.
            phone.Tap("Tasks");
            phone.Tap("Set your budget");
            // The first tap opens the task from the list; the second taps its name on the details
            // page to open the editor.
            phone.Tap("Set your budget");
            phone.Type("Task name", "Set the budget");
            phone.Tap("Done");
            phone.WaitFor("[Set the budget]");
            phone.Back();
            phone.Tap("Home");
            Assert.Contains($"Next Task to Do\nSet the budget\n{Long(Due(360))}", phone.WaitFor("*Home*"));

            // The next task's tick completes it; the card reloads with the next one and the last completed shows.
            phone.Tap("checkbox_unchecked.png");
            home = phone.WaitFor("Last Completed Task");
            // One of the 25 standard tasks done gives 1/25 = 4%, and 25 to do becomes 24.
            Assert.Contains("4%\n24 tasks to do\n1 tasks completed", home);
            Assert.Contains($"Next Task to Do\nStart guest list\n{Long(Due(350))}", home);
            Assert.Contains($"Last Completed Task\nSet the budget\nCompleted: {Long(DateTime.Today)}", home);
            // Waits until the backend holds the completed row, so the tick has synced before the
            // test goes on.
            PaymentTests.WaitForBackendRow(phone, "Task", t => (string)t["name"] == "Set the budget" && (bool)t["completed"]);
            phone.Tap("Start guest list");
            phone.WaitFor("# Task Details");
            phone.Back();

            // The payment cards: set up from the Home card, then a payment due, then paid from its card.
            phone.WaitFor("*Home*");
            phone.Tap("Set Up Payments");
            phone.WaitFor("Keep Track of Your Payments");
            // SetUpPayments starts from the Payments tab, so it also works after the Home card has
            // opened the intro page.
            SetUpPayments(phone, "1000");
            phone.Tap("Home");
            home = phone.WaitFor("Remaining Budget");
            // With nothing paid, the whole 1000 budget remains.
            Assert.Contains("Remaining Budget\n€1,000.00\nNo upcoming payments", home);
            phone.Tap("green_plus_button_toolbar.png");
            phone.Answer("Payment");
            phone.WaitFor("- Venue");
            phone.Tap("Venue");
            phone.Tap("Next");
            phone.Type("e.g. 100", "1200");
            phone.Tap("Add#2");
            home = phone.WaitFor("Next Payment");
            // A 1200 payment against the 1000 budget leaves the remaining card at "Over Budget" by
            // 200. The payment's due date defaults to today.
            Assert.Contains($"Over Budget\n€200.00\n[checkbox_unchecked.png]\nNext Payment\nVenue\n€1,200.00\non\n{Long(DateTime.Today)}", home);
            // The first unchecked tick on Home is the next task's card, so "#2" is the payment
            // card's tick.
            phone.Tap("checkbox_unchecked.png#2");
            home = phone.WaitFor("Last Payment");
            Assert.Contains($"No upcoming payments\n[checkbox_checked.png]\nLast Payment\nVenue\n€1,200.00 on {Long(DateTime.Today)}", home);

            // The vendor card opens the next vendor to hire.
            phone.Tap("Bakery");
            phone.WaitFor("# Bakery Details");
        }

        [Fact]
        public async Task QuickAdd_TaskVendorGuestAndPaymentOnceSetUp()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("green_plus_button_toolbar.png");
            var sheet = phone.WaitFor("action sheet: What would you like to add?");
            // Payment is left out of the quick-add sheet until payments are set up; compare the
            // sheet after set-up below.
            Assert.Contains("  [Task] [Vendor] [Guest] [Cancel]", sheet);

            phone.Answer("Task");
            phone.WaitFor("# Add Task");
            phone.Type("Task name", "Pick the music");
            phone.Tap("Add#2");
            phone.WaitFor("*Home*");
            phone.Tap("Tasks");
            // A quick-added task is due today by default, so it lands under "Due today".
            phone.WaitFor("## Due today\n- [checkbox_unchecked.png] | Pick the music");

            phone.Tap("Home");
            phone.Tap("green_plus_button_toolbar.png");
            phone.Answer("Vendor");
            phone.WaitFor("- Bakery");
            Assert.Contains("# Select Vendor Type", phone.Screen);
            phone.Tap("cancel_button.png");

            phone.WaitFor("*Home*");
            phone.Tap("green_plus_button_toolbar.png");
            phone.Answer("Guest");
            Assert.Contains("  [Add new guest manually] [Add new guest from Contacts] [Cancel]", phone.WaitFor("action sheet:"));
            phone.Answer("Cancel");

            SetUpPayments(phone, "1000");
            phone.Tap("Home");
            phone.Tap("green_plus_button_toolbar.png");
            Assert.Contains("  [Task] [Vendor] [Payment] [Guest] [Cancel]", phone.WaitFor("What would you like to add?"));
            phone.Answer("Payment");
            phone.WaitFor("- Venue");
            Assert.Contains("# Select Vendor", phone.Screen);
        }

        [Fact]
        public async Task TaskList_ByDateByTypeCompleted_PullSyncs()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Tasks");
            var list = phone.WaitFor("segments: *By Date* | By Type | Completed");
            Assert.Contains($"## {Long(Due(360))}\n- [checkbox_unchecked.png] | Set your budget\n## {Long(Due(350))}\n- [checkbox_unchecked.png] | Start guest list\n## {Long(Due(330))}\n- [checkbox_unchecked.png] | Book the venue", list);
            Assert.Contains($"## {Long(Due(90))}\n- [checkbox_unchecked.png] | Book transportation\n- [checkbox_unchecked.png] | Plan the honeymoon", list);

            phone.Tap("By Type");
            list = phone.WaitFor("*By Type*");
            Assert.Contains($"## Venue\n- [checkbox_unchecked.png] | Book the venue | {Long(Due(330))}", list);
            Assert.Contains($"## Uncategorized\n- [checkbox_unchecked.png] | Set your budget | {Long(Due(360))}", list);

            // The row's tick completes the task: it leaves the open lists and heads the completed one.
            phone.Tap("checkbox_unchecked.png @ Set your budget");
            phone.Tap("Completed");
            list = phone.WaitFor("## Completed tasks");
            Assert.Contains("## Completed tasks\n- [checkbox_checked.png] | Set your budget\n", list);
            phone.Tap("By Date");
            Assert.DoesNotContain("Set your budget", phone.WaitFor("*By Date*"));

            // Another planner on the same account adds a task; pulling the list down brings it.
            var other = phone.StartAnother();
            // Same account as the first phone, so the task goes to the same wedding.
            other.LogIn("ann@example.org", "secret1");
            other.WaitFor("Let's Get Started!", 30);
            other.Tap("OK");
            other.Tap("Tasks");
            other.Tap("green_plus_button_toolbar.png");
            other.Type("Task name", "Call the florist");
            other.Tap("Add#2");
            other.WaitFor("Call the florist");
            await other.DisposeAsync();

            // The new task only shows once the list is pulled down to sync.
            phone.Do("pull");
            phone.WaitFor("## Due today\n- [checkbox_unchecked.png] | Call the florist");
        }

        [Fact]
        public async Task AddTask_NameDueDateAndVendor()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Tasks");
            phone.Tap("green_plus_button_toolbar.png");
            var page = phone.WaitFor("# Add Task");
            // A new task starts due today with no vendor.
            Assert.Contains($"Due Date\n{Long(DateTime.Today)}\nVendor\nSelect a vendor", page);
            phone.Type("Task name", "Taste the cake");
            phone.Tap("Due Date");
            phone.Date("Due Date", DateTime.Today.AddDays(40));
            phone.Tap("Select a vendor");
            Assert.Contains("- Bakery\n- Band\n", phone.WaitFor("- No Vendor / Uncategorized (selected)"));
            phone.Tap("Bakery");
            phone.Tap("Done");
            page = phone.WaitFor("# Add Task");
            Assert.Contains($"<Task name: Taste the cake>\nDue Date\n{Long(DateTime.Today.AddDays(40))}\nVendor\nBakery", page);
            phone.Tap("Add#2");

            phone.WaitFor($"## {Long(DateTime.Today.AddDays(40))}\n- [checkbox_unchecked.png] | Taste the cake");
            phone.Tap("By Type");
            phone.WaitFor($"## Bakery\n- [checkbox_unchecked.png] | Taste the cake | {Long(DateTime.Today.AddDays(40))}\n- [checkbox_unchecked.png] | Order the cake");
        }

        [Fact]
        public async Task TaskDetail_EditNameVendorDatesAndDelete()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            var detail = OpenTask(phone, "Book the venue");
            phone.WaitFor("Venue Details");
            Assert.Contains($"[Book the venue]\nDue Date\n{Long(Due(330))}\n[task_detail_calendar.png]", detail);

            // Name and vendor.
            phone.Tap("Book the venue");
            phone.WaitFor("# Edit Task");
            phone.Type("Task name", "Book the hall");
            // Tapping the current vendor opens the picker. Done on the picker returns to the
            // editor, and the second Done saves the task.
            phone.Tap("Venue");
            phone.WaitFor("- Rentals");
            phone.Tap("Rentals");
            phone.Tap("Done");
            phone.WaitFor("<Task name: Book the hall>\nVendor\nRentals");
            phone.Tap("Done");
            detail = phone.WaitFor("Rental Details");
            Assert.Contains("[Book the hall]", detail);

            // Renamed again from the vendor's task list, it shows renamed on this page too.
            phone.Tap("Rental Details");
            phone.Tap("All Tasks");
            phone.Tap("Book the hall");
            phone.Tap("Book the hall");
            phone.Type("Task name", "Book the barn");
            phone.Tap("Done");
            phone.WaitFor("[Book the barn]");
            phone.Back();
            // Three steps back lead from the vendor's task back to the details page opened first.
            phone.Back();
            phone.Back();
            // The first details page must show the rename made elsewhere.
            phone.WaitFor("[Book the barn]");

            // A new due date saves at once; the completed date shows once completed and saves too.
            phone.Tap("Due Date");
            phone.Date("Due Date", DateTime.Today.AddDays(20));
            phone.WaitFor($"Due Date\n{Long(DateTime.Today.AddDays(20))}");
            phone.Tap("checkbox_unchecked.png");
            // Completing this booking task asks about vendor information; Cancel skips that but
            // still completes the task.
            phone.WaitFor("# popup");
            phone.Tap("Cancel");
            detail = phone.WaitFor("Completed date");
            Assert.Contains($"Completed date\n{Long(DateTime.Today)}", detail);
            phone.Tap("Completed date");
            // The picker is labelled "Completed Date", unlike the page's "Completed date".
            phone.Date("Completed Date", DateTime.Today.AddDays(-3));
            phone.WaitFor($"Completed date\n{Long(DateTime.Today.AddDays(-3))}");
            phone.Back();
            phone.Tap("Completed");
            phone.WaitFor("- [checkbox_checked.png] | Book the barn");
            // Once completed, the task is reached from the Completed segment.
            var reopened = OpenTask(phone, "Book the barn", "Completed");
            Assert.Contains($"Completed date\n{Long(DateTime.Today.AddDays(-3))}\nDue Date\n{Long(DateTime.Today.AddDays(20))}", reopened);

            // Delete, after confirming.
            phone.Tap("trash_button.png");
            var alert = phone.WaitFor("alert: Please Confirm");
            Assert.Contains("  Are you sure you want to delete Book the barn?\n  [Cancel] [Delete Task]", alert);
            phone.Answer("Cancel");
            Assert.Contains("# Task Details", phone.Screen);
            phone.Tap("trash_button.png");
            phone.Answer("Delete Task");
            // The deleted task was the only completed one, so the Completed list is empty.
            Assert.DoesNotContain("Book the barn", phone.WaitFor("No Tasks Found"));
        }

        [Fact]
        public async Task CompleteTask_BookedVendorAndGuestListPrompts()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Book the venue");
            phone.Tap("checkbox_unchecked.png");
            // Booking a vendor that has no details yet prompts to add them.
            Assert.Contains("# popup\nWould you like to add the Venue information now?\n[Cancel]\n[OK]", phone.WaitFor("Venue information"));
            phone.Tap("OK");
            phone.WaitFor("# Edit Venue");
            phone.Type("Company", "Rose Hall");
            phone.Tap("Done");
            var detail = phone.WaitFor("Rose Hall");
            Assert.Contains($"[checkbox_checked.png]\n[Book the venue]\nCompleted date\n{Long(DateTime.Today)}", detail);

            // Un-completing clears the completed date.
            phone.Tap("checkbox_checked.png");
            // Un-ticking must drop the completed date from the page.
            phone.WaitFor("[checkbox_unchecked.png]");
            Assert.DoesNotContain("Completed date", phone.Screen);
            phone.Back();

            phone.Tap("checkbox_unchecked.png @ Start guest list");
            // The guest list task prompts for the guest list instead of a vendor.
            Assert.Contains("# popup\nWould you like to work on your guest list now?\n[Cancel]\n[OK]", phone.WaitFor("guest list now"));
            phone.Tap("OK");
            phone.WaitFor("*Guest List*");

            // The ticked task leaves its date for Completed, and Home counts it.
            phone.Tap("Tasks");
            Assert.DoesNotContain("Start guest list", phone.Tap("By Date"));
            phone.Tap("Completed");
            phone.WaitFor("- [checkbox_checked.png] | Start guest list");
            phone.Tap("Home");
            phone.WaitFor("1 tasks completed");
        }

        [Fact]
        public async Task AddToCalendar_TaskAndPaymentGoToTheCalendar()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Book the venue");
            phone.WaitFor("Venue Details");
            // The calendar event starts at 10:00 local time on the due date, so the expected start
            // is that day's midnight plus ten hours. DateTimeOffset takes the machine's local
            // offset before converting to Unix milliseconds.
            var venueDue = new DateTimeOffset(Due(330).AddHours(10)).ToUnixTimeMilliseconds();
            phone.Tap("task_detail_calendar.png");
            // Doubled braces are literal braces in the interpolated string; only beginTime is
            // filled in.
            Assert.Contains($"handed to another app: INSERT vnd.android.cursor.item/event {{title=Book the venue, beginTime={venueDue}, allDay=False, description=from ValviRa}}",
                phone.Screen);
            phone.Back();

            SetUpPayments(phone, "1000");
            // On the Payments tab the plus goes straight to vendor choice, with no action sheet.
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- Caterer");
            phone.Tap("Caterer");
            phone.Tap("Next");
            phone.Type("e.g. 100", "300");
            phone.Tap("Add#2");
            phone.WaitFor("Caterer");
            phone.Tap("Caterer");
            phone.WaitFor("# Payment Details");
            // A new payment is due today, so its event starts at 10:00 today.
            var today = new DateTimeOffset(DateTime.Today.AddHours(10)).ToUnixTimeMilliseconds();
            phone.Tap("task_detail_calendar.png");
            Assert.Contains($"handed to another app: INSERT vnd.android.cursor.item/event {{title=Caterer, beginTime={today}, allDay=False, description=from ValviRa}}",
                phone.Screen);
        }

        [Fact]
        public async Task IdeasAndAdvice_OpensThePageTheConfigLists()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Book the venue");
            phone.WaitFor("Ideas & Advice");
            phone.Tap("Ideas & Advice");
            var web = phone.WaitFor("web: https://");
            Assert.Contains("# Ideas and Advice", web);
            // Both wId and wPId must be 36 characters of upper-case hex and hyphens, the length of
            // a hyphenated GUID.
            Assert.Matches(@"web: https://planner-app\.example/app/ideas-and-advice/bookthevenue\.php\?wId=[0-9A-F-]{36}&wPId=[0-9A-F-]{36}\n", web);
            // The page must have finished loading, not just opened.
            Assert.DoesNotContain("Loading...", web);
        }

        [Fact]
        public async Task Notes_AddListEditDeleteAndSaveOnSleep()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Start guest list");
            phone.Tap("Notes");
            phone.WaitFor("# Note");
            phone.Type("ExpandableEditor", "Ask mum for addresses");
            phone.Tap("Done");
            // The count beside Notes shows how many notes the task has.
            phone.WaitFor("Notes\n1");

            // With at least one note, Notes opens the list rather than a new note.
            phone.Tap("Notes");
            phone.WaitFor($"- Ask mum for addresses | {Long(DateTime.Today)}");
            phone.Tap("plus.png");
            phone.Type("ExpandableEditor", "Book the hall");
            phone.Tap("Done");
            // The newest note is listed first.
            phone.WaitFor($"- Book the hall | {Long(DateTime.Today)}\n- Ask mum for addresses");

            phone.Tap("Ask mum");
            phone.Type("ExpandableEditor", "Ask dad for addresses");
            phone.Tap("Done");
            phone.WaitFor("- Ask dad for addresses | ");
            Assert.Contains("- Ask dad for addresses", phone.WaitFor("- Book the hall"));

            phone.Tap("Book the hall");
            phone.Tap("trash_button.png");
            Assert.Contains("alert: Please Confirm\n  Are you sure you want to delete this note?\n  [Cancel] [Delete Note]", phone.WaitFor("alert:"));
            phone.Answer("Delete Note");
            phone.WaitFor("# Notes");
            Assert.DoesNotContain("Book the hall", phone.WaitFor("- Ask dad for addresses"));

            // A note being written is saved when the app goes to sleep.
            phone.Tap("plus.png");
            phone.Type("ExpandableEditor", "Order the chairs");
            // Sleeping with the editor open must save the note; backing out afterwards adds no
            // second copy.
            phone.Sleep();
            phone.Resume();
            phone.Back();
            phone.WaitFor("- Order the chairs");
            phone.Back();
            // The sleep-saved note and the edited one make two.
            phone.WaitFor("Notes\n2");
        }

        [Fact]
        public async Task HomeCountdown_WordsTheDayAndWhoseWedding()
        {
            await using var phone = await Phone.StartAsync();
            // A wedding today says "Happy Wedding Day!" rather than a day count.
            Assert.Contains("Happy Wedding Day!", SignUpWith(phone, DateTime.Today, "I'm Ann", "ann@example.org"));

            await using var guest = phone.StartAnother();
            // A role other than the couple's own words it as "the wedding", and one day is
            // singular.
            Assert.Contains("1 day until the wedding!", SignUpWith(guest, DateTime.Today.AddDays(1), "Best man", "cy@example.org"));
        }

        [Fact]
        public async Task HomeCards_ActivityNeedsVerifiedEmail_PremiumNeedsNetworkAndGoesOncePaid()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Recent Activity");
            // Recent activity stays closed until the email is verified.
            Assert.Contains("alert: \n  Please verify your email to view recent activity.\n  [OK]", phone.WaitFor("alert:"));
            phone.Answer("OK");

            phone.Offline = true;
            phone.Tap("Upgrade to Premium");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.\n  [OK]", phone.WaitFor("alert:"));
            phone.Answer("OK");
            phone.Offline = false;
            phone.Tap("Upgrade to Premium");
            phone.WaitFor("toolbar: [Navigate up]\nValviRa Premium\n");
            phone.Back();

            // Once the wedding is paid (and synced), Home drops the premium card when it next loads.
            phone.Backend.GrantPremium(WeddingId(phone), 3);
            phone.Sleep();
            phone.Resume();
            phone.WaitFor("*Home*");
            // Ticking a task makes Home reload, which is when the premium card is checked for.
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Last Completed Task");
            Assert.DoesNotContain("Upgrade to Premium", phone.WaitFor("1 tasks completed"));
        }

        [Fact]
        public async Task AddTask_BlankNameSavesNothing()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Tasks");
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("# Add Task");
            // A name of only spaces counts as blank.
            phone.Type("Task name", "   ");
            phone.Tap("Add#2");
            // The page stays open and nothing is added.
            Assert.Contains("# Add Task", phone.Screen);
            phone.Tap("cancel_button.png");
            // Any added task would have been due today, so no such group means nothing was saved.
            Assert.DoesNotContain("Due today", phone.WaitFor("*Tasks*"));
        }

        [Fact]
        public async Task TaskDueDate_SuggestedPastDueAndCompletedRules()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            var detail = OpenTask(phone, "Hire a wedding planner");
            // Until set by hand, the due date is the standard timeline's and shows as suggested.
            Assert.Contains($"Suggested Due Date\n{Long(Due(320))}", detail);

            // A date set by hand is no longer suggested; one in the past is due as soon as possible.
            phone.Tap("Suggested Due Date");
            phone.Date("Due Date", DateTime.Today.AddDays(-2));
            detail = phone.WaitFor("As soon as possible");
            Assert.Contains("[Hire a wedding planner]\nDue Date\nAs soon as possible\n", detail);
            phone.Back();
            // Past-due tasks head the By Date list under their own group.
            phone.WaitFor("## Complete as soon as possible\n- [checkbox_unchecked.png] | Hire a wedding planner\n## ");

            // A completed task is never past due, and its due date can't be changed.
            OpenTask(phone, "Hire a wedding planner");
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("# popup");
            phone.Tap("Cancel");
            detail = phone.WaitFor("Completed date");
            // A completed task shows its real due date, not "As soon as possible".
            Assert.Contains($"Due Date\n{Long(DateTime.Today.AddDays(-2))}\n", detail);
            phone.Tap("Due Date");
            // No date picker opens for a completed task.
            Assert.DoesNotContain("date picker:", phone.Screen);
        }

        [Fact]
        public async Task CompleteTask_PromptsOnlyForABookingTaskWhoseVendorIsAStub()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Hire a photographer");
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Would you like to add the Photographer information now?");
            phone.Tap("Cancel");
            // Cancel still completes the task.
            Assert.Contains("# Task Details", phone.WaitFor("Completed date"));

            // Once the vendor has a name, completing its booking task asks nothing.
            phone.Tap("checkbox_checked.png");
            phone.WaitFor("[checkbox_unchecked.png]");
            phone.Tap("Photographer Details");
            phone.WaitFor("# Photographer Details");
            phone.Tap("Add Details");
            phone.WaitFor("# Edit Photographer");
            phone.Type("Company", "Snap Co");
            phone.Tap("Done");
            phone.WaitFor("Photographer Information\nSnap Co");
            phone.Back();
            phone.WaitFor("Snap Co");
            phone.Tap("checkbox_unchecked.png");
            Assert.DoesNotContain("# popup", phone.WaitFor("Completed date"));

            // Neither does a task without a vendor that is not the guest list's.
            phone.Back();
            phone.Tap("checkbox_unchecked.png @ Send save-the-dates");
            phone.Tap("Completed");
            Assert.DoesNotContain("# popup", phone.WaitFor("- [checkbox_checked.png] | Send save-the-dates"));
        }

        [Fact]
        public async Task IdeasAndAdvice_OnlyForListedNamesAndNeedsNetwork()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            // This name has no Ideas & Advice page, so no link shows.
            Assert.DoesNotContain("Ideas & Advice", OpenTask(phone, "Send save-the-dates"));
            phone.Back();

            // The key is the name in lower-case letters and digits only.
            OpenTask(phone, "Book the venue");
            phone.Tap("Book the venue");
            // The Ideas & Advice key keeps only lower-case letters and digits, so "BOOK the
            // Venue!" still maps to "bookthevenue" and the link stays.
            phone.Type("Task name", "BOOK the Venue!");
            phone.Tap("Done");
            phone.WaitFor("[BOOK the Venue!]");
            phone.WaitFor("Ideas & Advice");

            phone.Offline = true;
            phone.Tap("Ideas & Advice");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.\n  [OK]", phone.WaitFor("alert:"));
            phone.Answer("OK");
            phone.Offline = false;
            phone.Tap("Ideas & Advice");
            phone.WaitFor("ideas-and-advice/bookthevenue.php?");
        }

        [Fact]
        public async Task Notes_BlankNewNoteIsDropped_TaskShowsItsVendorsNotes()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenTask(phone, "Hire a florist");
            phone.Tap("Notes");
            phone.WaitFor("# Note");
            // Done on an empty new note saves nothing.
            phone.Tap("Done");
            phone.WaitFor("# Task Details");
            phone.Tap("Notes");
            // With no notes, Notes opens a blank new note instead of a list, which shows that none
            // was kept.
            Assert.Contains("<ExpandableEditor>", phone.WaitFor("# Note"));
            phone.Back();

            // A note written on the vendor shows among the task's notes.
            phone.Tap("Florist Details");
            phone.WaitFor("# Florist Details");
            phone.Tap("Notes");
            phone.WaitFor("# Note");
            phone.Type("ExpandableEditor", "Peonies, not roses");
            phone.Tap("Done");
            phone.WaitFor("# Florist Details");
            phone.Back();
            // The count includes notes written on the task's vendor.
            phone.WaitFor("Notes\n1");
            phone.Tap("Notes");
            phone.WaitFor("- Peonies, not roses");
        }
    }
}

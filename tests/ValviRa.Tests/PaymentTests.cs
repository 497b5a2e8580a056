using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>Payments as the wedding's owner takes them, from the app's start.</summary>
    public class PaymentTests
    {
        /// <summary>
        /// Dates are formatted with the phone's region rather than the test thread's culture, so
        /// headers and date fields match what the app shows on any test machine.
        /// </summary>
        static string Long(DateTime date) => date.ToString("D", Phone.Region);

        /// <summary>Payments tab → Set Up Payments → budget (when given), guests, currency → Done; ends on the payment list.</summary>
        static string SetUpPayments(Phone phone, string budget, string guests)
        {
            // The helper always starts by tapping the tab, so callers may be on any tab, including
            // Payments.
            phone.Tap("Payments");
            phone.WaitFor("[Set Up Payments]");
            phone.Tap("Set Up Payments");
            phone.WaitFor("What currency?");
            // With no budget the field stays empty, and the summary then has no budget figure at
            // all.
            if (budget != null)
                phone.Type("Budget amount", budget);
            phone.Type("Number of guests", guests);
            phone.Pick("Currency", "Euro (€)");
            phone.Tap("Done");
            // Done lands on the payment list; callers assert on this screen.
            return phone.WaitFor("## Spending Summary");
        }

        /// <summary>The list's "+": picks the vendor, Next, types the amount, sets the due date and memo (when given) → Add.</summary>
        static string AddPayment(Phone phone, string vendor, string amount, DateTime? due = null, string memo = null)
        {
            phone.Tap("green_plus_button_toolbar.png");
            // The vendor row must be on screen before the tap, or the tap goes to the list before
            // it is shown.
            phone.WaitFor("- " + vendor);
            phone.Tap(vendor);
            phone.Tap("Next");
            phone.WaitFor("Add New Payment");
            phone.Type("e.g. 100", amount);
            // Without a due date the payment keeps today's date and is listed under "Due today".
            if (due != null)
            {
                phone.Tap("Due Date");
                phone.Date("Due Date", due.Value);
            }
            if (memo != null)
                phone.Type("e.g. deposit", memo);
            phone.Tap("Add");
            // Add returns to the payment list, which the caller gets back.
            return phone.WaitFor("## Spending Summary");
        }

        /// <summary>The rows of a table the backend keeps for the phone's weddings (deleted ones too).</summary>
        static List<JObject> BackendRows(Phone phone, string table)
        {
            // The file is read again on every call, so each poll sees the backend's latest write.
            var state = JObject.Parse(File.ReadAllText(Path.Combine(phone.Backend.DataFolder, "state.json")));
            // Each table maps row ids to row objects. A missing table gives an empty list rather
            // than null, so polling can start before the first push.
            return (state["Tables"]?[table] as JObject)?.Properties().Select(p => (JObject)p.Value).ToList() ?? new List<JObject>();
        }

        /// <summary>Waits until the backend holds a matching row (the app pushes after it navigates).</summary>
        internal static JObject WaitForBackendRow(Phone phone, string table, Func<JObject, bool> match)
        {
            // The app pushes only after it navigates, so the row can arrive up to 10 s after the
            // screen changes.
            var until = DateTime.UtcNow.AddSeconds(10);
            JObject row;
            // The final poll's result is what gets checked, so a row that arrives on the last pass
            // still counts.
            while ((row = BackendRows(phone, table).FirstOrDefault(match)) == null && DateTime.UtcNow < until)
                Thread.Sleep(200);
            // On failure the message lists every row of the table, which shows how the stored row
            // differs from the match.
            Assert.True(row != null, $"the backend holds no such {table}:\n" + string.Join("\n", BackendRows(phone, table)));
            return row;
        }

        static JObject WaitForBackendPayment(Phone phone, Func<JObject, bool> match) => WaitForBackendRow(phone, "Payment", match);

        [Fact]
        public async Task SetUpPayments_OwnerSetsBudgetGuestsCurrencyAndGetsTheList()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Vendors");
            phone.WaitFor("Venue Details");
            phone.Tap("Venue Details");
            phone.WaitFor("# Venue Details");
            phone.Tap("Payments");
            // The tab is starred as selected even when reached from the vendor's details.
            Assert.Contains("tabs: Home | Tasks | Vendors | *Payments* | Guest List", phone.WaitFor("[Set Up Payments]"));
            // Leaving the tab makes the helper's first tap an actual switch back to Payments.
            phone.Tap("Home");

            var screen = SetUpPayments(phone, "20000", "100");

            // With no payments, every total is €0.00 and the remaining budget is the whole budget.
            Assert.Contains("- Paid | €0.00 | Balance | €0.00 | Total | €0.00 | Cost per Guest | €0.00 | Remaining Budget | €20,000.00", screen);
            Assert.Contains("segments: *Unpaid* | Paid | By Vendor | By Type", screen);
            Assert.Contains("No Payments Found", screen);
            Assert.Contains("toolbar: [hamburger_icon.png] [green_plus_button_toolbar.png]", screen);
            // The wedding row exists before setup with no guest count, so the wait keys on the
            // count of 100 rather than on the row.
            var wedding = WaitForBackendRow(phone, "Wedding", w => (int?)w["guestCount"] == 100);
            Assert.Equal(20000m, (decimal)wedding["budget"]);
            Assert.Equal("EUR", (string)wedding["currency"]);
        }

        [Fact]
        public async Task PaymentList_GroupsBySegmentWithTheSpendingSummaryAndTickMarksPaid()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, "5000", "50");
            // The three payments are due today (by default), in 7 days and yesterday, one for each
            // kind of header.
            AddPayment(phone, "Venue", "1000");
            AddPayment(phone, "Caterer", "500", DateTime.Today.AddDays(7));
            AddPayment(phone, "Florist", "250", DateTime.Today.AddDays(-1));
            // Florist is added last, so once its row shows, all three are listed.
            var screen = phone.WaitFor("- [checkbox_unchecked.png] | Florist | €250.00");

            // The total is 1000 + 500 + 250 = 1750. Per guest that is 1750 / 50 = 35, and 5000 −
            // 1750 = 3250 of the budget remains.
            Assert.Contains("- Paid | €0.00 | Balance | €1,750.00 | Total | €1,750.00 | Cost per Guest | €35.00 | Remaining Budget | €3,250.00", screen);
            // Unpaid headers run from past due, to due today, to each later due date in long form.
            Assert.Contains("## Past due\n- [checkbox_unchecked.png] | Florist | €250.00\n## Due today\n- [checkbox_unchecked.png] | Venue | €1,000.00\n## "
                + Long(DateTime.Today.AddDays(7)) + "\n- [checkbox_unchecked.png] | Caterer | €500.00", screen);

            // The tick moves the payment to Paid, and the summary counts it.
            phone.Tap("checkbox_unchecked.png @ Venue");
            // Paying moves 1000 from Balance to Paid; Total stays at 1750.
            screen = phone.WaitFor("- Paid | €1,000.00 | Balance | €750.00 | Total | €1,750.00");
            Assert.DoesNotContain("Venue", screen);
            var venue = WaitForBackendPayment(phone, p => (string)p["name"] == "Venue" && (bool)p["completed"]);
            // paidDate is stored as a timestamp, so it is compared as a local date against the
            // phone's today.
            Assert.Equal(DateTime.Today, ((DateTime)venue["paidDate"]).ToLocalTime().Date);

            // Paid payments are grouped under their paid date.
            screen = phone.Tap("Paid#2");
            screen = phone.WaitFor("## " + Long(DateTime.Today));
            Assert.Contains("- Paid | €1,000.00 | Balance | €750.00 | Total | €1,750.00", screen);
            Assert.Contains("## " + Long(DateTime.Today) + "\n- [checkbox_checked.png] | Venue | €1,000.00", screen);
            Assert.DoesNotContain("Caterer", screen);

            phone.Tap("By Vendor");
            // Each vendor gets a header with its own totals, in vendor-name order.
            screen = phone.WaitFor("## Caterer |");
            Assert.Contains("## Caterer | Paid | €0.00 | Balance | €500.00 | Total | €500.00\n- [checkbox_unchecked.png] | Caterer | €500.00\n"
                + "## Florist | Paid | €0.00 | Balance | €250.00 | Total | €250.00\n- [checkbox_unchecked.png] | Florist | €250.00\n"
                + "## Venue | Paid | €1,000.00 | Balance | €0.00 | Total | €1,000.00\n- [checkbox_checked.png] | Venue | €1,000.00", screen);

            phone.Tap("By Type");
            // The headers look the same as under By Vendor, so the wait keys on the starred
            // segment instead.
            screen = phone.WaitFor("segments: Unpaid | Paid | By Vendor | *By Type*");
            Assert.Contains("## Caterer | Paid | €0.00 | Balance | €500.00 | Total | €500.00", screen);
            Assert.Contains("## Venue | Paid | €1,000.00 | Balance | €0.00 | Total | €1,000.00", screen);

            phone.Tap("Unpaid");
            // Back on Unpaid, the paid Venue is still left out.
            screen = phone.WaitFor("segments: *Unpaid*");
            Assert.DoesNotContain("Venue", screen);
            Assert.Contains("- [checkbox_unchecked.png] | Caterer | €500.00", screen);
        }

        [Fact]
        public async Task AddPayment_VendorAmountStatusDatesAndMemo()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            var screen = SetUpPayments(phone, null, "10");
            // Without a budget, neither Remaining Budget nor Over Budget shows.
            Assert.DoesNotContain("Budget", screen);

            phone.Tap("Home");
            // The "+" on Home asks what to add instead of opening the vendor list.
            screen = phone.Tap("green_plus_button_toolbar.png");
            Assert.Contains("action sheet: What would you like to add?\n  [Task] [Vendor] [Payment] [Guest] [Cancel]", screen);
            phone.Answer("Payment");
            screen = phone.WaitFor("- Venue");
            Assert.Contains("# Select Vendor", screen);
            phone.Tap("Venue");
            screen = phone.Tap("Next");
            Assert.Contains("# Add New Payment", screen);
            Assert.Contains("Venue\nStatus", screen);
            // The due date starts at today.
            Assert.Contains("Due Date\n" + Long(DateTime.Today), screen);

            // The dollar sign and thousands separator are dropped, and the amount is shown in the
            // wedding's currency.
            screen = phone.Type("e.g. 100", "$1,200.50");
            Assert.Contains("Paid\n€0.00\nBalance\n€1,200.50\nTotal\n€1,200.50", screen);
            // "Not paid" toggles to Paid, adds a Paid Date set to today and moves the whole amount
            // into Paid.
            screen = phone.Tap("Not paid");
            Assert.Contains("[Paid]\nPaid Date\n" + Long(DateTime.Today), screen);
            Assert.Contains("Paid\n€1,200.50\nBalance\n€0.00\nTotal\n€1,200.50", screen);
            phone.Tap("Due Date");
            screen = phone.Date("Due Date", DateTime.Today.AddDays(-3));
            Assert.Contains("Due Date\n" + Long(DateTime.Today.AddDays(-3)), screen);
            phone.Type("e.g. deposit", "deposit");
            phone.Tap("Add");
            // A payment added from Home returns to Home, not to the payment list.
            phone.WaitFor("*Home*");

            phone.Tap("Payments");
            phone.Tap("Paid#2");
            screen = phone.WaitFor("| Venue | €1,200.50 | deposit");
            // 1200.50 over 10 guests is 120.05 per guest.
            Assert.Contains("- Paid | €1,200.50 | Balance | €0.00 | Total | €1,200.50 | Cost per Guest | €120.05", screen);
            var row = WaitForBackendPayment(phone, p => (string)p["name"] == "Venue");
            Assert.Equal(1200.50m, (decimal)row["amount"]);
            Assert.True((bool)row["completed"]);
            Assert.Equal("deposit", (string)row["memo"]);
            Assert.Equal(DateTime.Today.AddDays(-3), ((DateTime)row["dueDate"]).ToLocalTime().Date);
            Assert.Equal(DateTime.Today, ((DateTime)row["paidDate"]).ToLocalTime().Date);
            Assert.NotNull((string)row["vendorId"]);
        }

        [Fact]
        public async Task PaymentDetail_EditsEachFieldMarksPaidAddsToCalendarAndDeletes()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, null, "10");
            AddPayment(phone, "Venue", "1200", memo: "deposit");
            phone.WaitFor("| Venue | €1,200.00 | deposit");

            // A row is tapped by its vendor and memo together, since the vendor alone also matches
            // other text.
            phone.Tap("Venue @ deposit");
            var screen = phone.WaitFor("Paid\n€0.00\nBalance\n€1,200.00");
            Assert.Contains("# Payment Details", screen);

            phone.Tap("€1,200.00");
            phone.WaitFor("# Edit Payment Amount");
            // The thousands separator is accepted, so this becomes 2000.
            phone.Type("e.g. 100", "2,000");
            phone.Tap("Done");
            phone.WaitFor("Amount\n€2,000.00");

            // Choosing another vendor also renames the payment: the stored name becomes Caterer.
            phone.Tap("Venue");
            phone.WaitFor("- Caterer");
            phone.Tap("Caterer");
            phone.Tap("Done");
            phone.WaitFor("# Payment Details");

            phone.Tap("Payee");
            phone.Type("Payee", "Grand Hall Ltd");
            phone.Tap("Done");
            // The method label "Credit card" is stored as "credit".
            phone.Tap("Payment Method");
            phone.Tap("Credit card");
            phone.Tap("Done");
            phone.Tap("deposit");
            phone.Type("ExpandableEditor", "final payment");
            phone.Tap("Done");
            phone.Tap("Due Date");
            phone.Date("Due Date", DateTime.Today.AddDays(30));
            // Marking the payment paid fills the Paid Date with today; it is then moved back two
            // days.
            phone.Tap("Not paid");
            phone.WaitFor("Paid Date\n" + Long(DateTime.Today));
            phone.Tap("Paid Date");
            phone.Date("Paid Date", DateTime.Today.AddDays(-2));
            screen = phone.WaitFor("Paid Date\n" + Long(DateTime.Today.AddDays(-2)));
            Assert.Contains("Amount\n€2,000.00\nPaid\n€2,000.00\nBalance\n€0.00\nTotal\n€2,000.00\nCaterer\n", screen);
            Assert.Contains("Due Date\n" + Long(DateTime.Today.AddDays(30)), screen);
            Assert.Contains("Payee\nGrand Hall Ltd\nPayment Method\nCredit card\nMemo\nfinal payment", screen);
            // The wait keys on the last edits, so the other fields are checked on the final row.
            var row = WaitForBackendPayment(phone, p => (bool)p["completed"] && (string)p["memo"] == "final payment");
            Assert.Equal(2000m, (decimal)row["amount"]);
            Assert.Equal("Caterer", (string)row["name"]);
            Assert.Equal("Grand Hall Ltd", (string)row["payee"]);
            Assert.Equal("credit", (string)row["method"]);
            Assert.Equal(DateTime.Today.AddDays(30), ((DateTime)row["dueDate"]).ToLocalTime().Date);
            // paidDate is checked in its own wait. The type guard avoids casting a null token to
            // DateTime, which would throw instead of letting the poll continue.
            WaitForBackendPayment(phone, p => p["paidDate"].Type == JTokenType.Date && ((DateTime)p["paidDate"]).ToLocalTime().Date == DateTime.Today.AddDays(-2));

            screen = phone.Tap("task_detail_calendar.png");
            // The calendar entry is handed to the system with the payment's current name as its
            // title.
            Assert.Contains("handed to another app: INSERT vnd.android.cursor.item/event {title=Caterer", screen);

            screen = phone.Tap("trash_button.png");
            Assert.Contains("alert: Please Confirm\n  Are you sure you want to delete this payment?\n  [Cancel] [Delete Payment]", screen);
            // Cancel keeps the payment; only the second confirm deletes it.
            phone.Answer("Cancel");
            phone.Tap("trash_button.png");
            phone.Answer("Delete Payment");
            screen = phone.WaitFor("No Payments Found");
            Assert.Contains("- Paid | €0.00 | Balance | €0.00 | Total | €0.00", screen);
            // Deleting only flags the row; it stays in the backend with deleted set.
            WaitForBackendPayment(phone, p => (bool)p["deleted"]);
        }

        [Fact]
        public async Task MakeADeposit_AddsThePaymentAndLowersTheOriginal()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, null, "10");
            // A due date 20 days out keeps the payment out of "Due today".
            AddPayment(phone, "Venue", "1500", DateTime.Today.AddDays(20));
            phone.Tap("Venue @ 1,500");
            phone.WaitFor("[Make a Deposit]");

            phone.Tap("Make a Deposit");
            // The deposit screen starts with the original's full 1500 as balance.
            var screen = phone.WaitFor("Balance\n€1,500.00");
            Assert.Contains("# Make a Deposit", screen);
            Assert.Contains("Venue\nStatus", screen);
            phone.Type("e.g. 100", "500");
            phone.Tap("Not paid");
            phone.Type("e.g. deposit", "first half");
            phone.Tap("Done");

            // The original drops by the deposit: 1500 − 500 = 1000.
            screen = phone.WaitFor("Amount\n€1,000.00");
            // Paid and Balance split the unchanged 1500 total.
            Assert.Contains("Paid\n€500.00\nBalance\n€1,000.00\nTotal\n€1,500.00", screen);
            phone.Back();
            screen = phone.WaitFor("- [checkbox_unchecked.png] | Venue | €1,000.00");
            Assert.Contains("- Paid | €500.00 | Balance | €1,000.00 | Total | €1,500.00", screen);
            // The deposit is a separate paid payment under the same vendor, carrying its own memo.
            phone.Tap("Paid#2");
            phone.WaitFor("- [checkbox_checked.png] | Venue | €500.00 | first half");
            WaitForBackendPayment(phone, p => (decimal?)p["amount"] == 1000m && !(bool)p["completed"]);
            WaitForBackendPayment(phone, p => (decimal?)p["amount"] == 500m && (bool)p["completed"] && (string)p["name"] == "Venue");
        }

        [Fact]
        public async Task VendorPayments_FirstOpensAddPrefilledThenListsUnpaidAndPaid()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, null, "10");
            phone.Tap("Vendors");
            phone.WaitFor("Venue Details");
            phone.Tap("Venue Details");
            phone.WaitFor("# Venue Details");

            // With no payments yet, the vendor's Payments goes straight to Add New Payment with
            // the vendor filled in.
            phone.Tap("Payments");
            var screen = phone.WaitFor("# Add New Payment");
            Assert.Contains("Venue\nStatus", screen);
            phone.Type("e.g. 100", "800");
            phone.Tap("Not paid");
            phone.Tap("Add");
            // Adding from here returns to the vendor's details.
            phone.WaitFor("# Venue Details");

            // Once the vendor has a payment, Payments opens its list instead.
            phone.Tap("Payments");
            screen = phone.WaitFor("- Paid | €800.00 | Balance | €0.00 | Total | €800.00 | segments: *Unpaid* | Paid");
            Assert.Contains("# Vendor's Payments", screen);
            phone.Tap("Paid#2");
            phone.WaitFor("- [checkbox_checked.png] | Venue | €800.00");

            // The "+" on the vendor's list also fills in the vendor.
            phone.Tap("green_plus_button_toolbar.png");
            screen = phone.WaitFor("# Add New Payment");
            Assert.Contains("Venue\nStatus", screen);
            phone.Type("e.g. 100", "1200");
            // Left unpaid with the default due date, it is filed under "Due today".
            phone.Tap("Add");
            phone.Tap("Unpaid");
            screen = phone.WaitFor("| Venue | €1,200.00");
            // The vendor's totals: 800 paid + 1200 unpaid = 2000.
            Assert.Contains("- Paid | €800.00 | Balance | €1,200.00 | Total | €2,000.00", screen);
            Assert.Contains("## Due today\n- [checkbox_unchecked.png] | Venue | €1,200.00", screen);

            phone.Tap("Venue @ 1,200");
            phone.WaitFor("# Payment Details");
            // The detail summary covers all of the vendor's payments, not just the 1200 one
            // opened.
            screen = phone.WaitFor("Paid\n€800.00\nBalance\n€1,200.00\nTotal\n€2,000.00");
            Assert.Contains("Venue\nStatus", screen);
        }

        [Fact]
        public async Task PaymentSetup_WithoutAGuestCountOrWithZero_AsksForTheMissingFields()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            phone.Tap("Payments");
            phone.Tap("Set Up Payments");
            phone.WaitFor("What currency?");
            phone.Type("Budget amount", "9000");

            // A missing guest count blocks Done even when a budget is given.
            var screen = phone.Tap("Done");
            Assert.Contains("alert: Missing Information\n  Please complete the missing fields.\n  [OK]", screen);
            phone.Answer("OK");
            // Zero guests is refused the same way as none.
            phone.Type("Number of guests", "0");
            screen = phone.Tap("Done");
            Assert.Contains("alert: Missing Information\n  Please complete the missing fields.\n  [OK]", screen);
            screen = phone.Answer("OK");
            Assert.Contains("# Set Up Payments", screen);
            // Nothing is saved while the form is refused; the single wedding row still has no
            // guest count.
            Assert.Null((int?)BackendRows(phone, "Wedding").Single()["guestCount"]);

            phone.Type("Number of guests", "12");
            phone.Tap("Done");
            phone.WaitFor("## Spending Summary");
        }

        [Fact]
        public async Task PaymentSetup_SomeoneOtherThanTheOwner_IsAskedToGetTheOwner()
        {
            await using var owner = await Phone.StartAsync();
            owner.SignUp();
            using (var http = new System.Net.Http.HttpClient())
            {
                var verify = owner.Backend.ReadOutbox().Single(m => m.Kind == "verify").Body;
                await http.GetStringAsync(verify.Substring(verify.IndexOf("http://", StringComparison.Ordinal)).Split('\n')[0].Trim());
            }
            // The app learns of the verified address at its next log-in.
            owner.Tap("hamburger_icon.png");
            owner.Tap("Log out");
            owner.LogIn("ann@example.org", "secret1");
            // Logging in can take up to 30 s before the welcome shows.
            owner.WaitFor("Let's Get Started!", 30);
            owner.Tap("OK");
            owner.WaitFor("*Home*");
            owner.Tap("Invite Others to Plan");
            owner.Type("First name", "Cal");
            owner.Type("Last name", "Moss");
            owner.Type("Email", "cal@example.org");
            owner.Tap("Role");
            owner.Tap("Best man");
            owner.Tap("Done");
            // The Payments access switch is on by default.
            Assert.Contains("<Can they access Payments?: on>", owner.Screen);
            owner.Tap("Send Invitation");
            owner.WaitFor("toast: ValviRa: Invitation sent.");
            var invitation = owner.Backend.ReadOutbox().Single(m => m.Kind == "invitation").Body;
            var link = invitation.Split('\n').Single(l => l.Contains("acceptInvitation?code=")).Trim();

            await using var member = owner.StartAnother();
            member.WaitFor("Start a Wedding");
            member.Link(link);
            member.WaitFor("cal@example.org");
            member.Type("Password", "secret2");
            member.WaitFor("Let's Get Started!", 30);
            member.Tap("OK");
            // With Payments access, the member gets the Payments tab.
            member.WaitFor("| Vendors | Payments | Guest List");
            member.Tap("Payments");
            member.WaitFor("[Set Up Payments]");

            var screen = member.Tap("Set Up Payments");
            // Only the owner may set up payments; the member is told to ask the owner.
            Assert.Contains("alert: Please ask the wedding project owner to set up payments.\n  [OK]", screen);
            screen = member.Answer("OK");
            Assert.Contains("Keep Track of Your Payments", screen);
            // The setup form never opens for the member.
            Assert.DoesNotContain("What currency?", screen);
        }

        [Fact]
        public async Task PaymentAmount_TextIsCleanedToANumber_TextWithoutOneLeavesNoAmount()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, null, "10");
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- Venue");
            phone.Tap("Venue");
            phone.Tap("Next");
            phone.WaitFor("Add New Payment");

            // A space after the currency sign is also dropped.
            Assert.Contains("Total\n€1,200.50\n", phone.Type("e.g. 100", "$ 1,200.50"));
            // Text that is not one number gives no amount, shown as €0.00.
            Assert.Contains("Total\n€0.00\n", phone.Type("e.g. 100", "1.2.3"));
            Assert.Contains("Total\n€0.00\n", phone.Type("e.g. 100", "about two hundred"));
            // A payment without an amount is still accepted.
            phone.Tap("Add");

            var screen = phone.WaitFor("- [checkbox_unchecked.png] | Venue");
            // Compared as a whole line, the row has no amount column at all.
            Assert.Contains("- [checkbox_unchecked.png] | Venue", screen.Split('\n'));
            var row = WaitForBackendPayment(phone, p => (string)p["name"] == "Venue");
            // The missing amount is stored as JSON null, not 0.
            Assert.Equal(JTokenType.Null, row["amount"].Type);
        }

        [Fact]
        public async Task SpendingSummary_RemainingBudgetTurnsToOverBudget_CostPerGuestOverAllPayments()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetUpPayments(phone, "1000", "3");

            var screen = AddPayment(phone, "Venue", "400");
            screen = phone.WaitFor("| Venue | €400.00");
            // 400 / 3 = 133.33 per guest (rounded), and 1000 − 400 = 600 remains.
            Assert.Contains("- Paid | €0.00 | Balance | €400.00 | Total | €400.00 | Cost per Guest | €133.33 | Remaining Budget | €600.00", screen);

            AddPayment(phone, "Caterer", "800");
            screen = phone.WaitFor("| Caterer | €800.00");
            // A total of 1200 exceeds the 1000 budget, so the label becomes Over Budget with 200;
            // per guest 1200 / 3 = 400.
            Assert.Contains("- Paid | €0.00 | Balance | €1,200.00 | Total | €1,200.00 | Cost per Guest | €400.00 | Over Budget | €200.00", screen);

            phone.Tap("checkbox_unchecked.png @ Caterer");
            phone.Tap("Paid#2");
            screen = phone.WaitFor("segments: Unpaid | *Paid*");
            // Paying shifts Paid and Balance only; Cost per Guest and Over Budget still count all
            // payments.
            Assert.Contains("- Paid | €800.00 | Balance | €400.00 | Total | €1,200.00 | Cost per Guest | €400.00 | Over Budget | €200.00", screen);
        }
    }
}

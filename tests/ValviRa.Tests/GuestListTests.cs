using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>The guest list, driven from the Guest List tab after signing up.</summary>
    public class GuestListTests
    {
        /// <summary>
        /// An image name, so tapping it presses the toolbar "+" by its picture rather than by text.
        /// </summary>
        const string Plus = "green_plus_button_toolbar.png";

        /// <summary>Signs up and opens the Guest List tab.</summary>
        static string OpenGuestList(Phone phone)
        {
            phone.SignUp();
            phone.Tap("Guest List");
            // The add button shows on the overview with or without events, so it marks the tab as
            // loaded.
            return phone.WaitFor("[Add an Event]");
        }

        /// <summary>Adds an event from the events overview; a date sets its start and end day.</summary>
        static string AddEvent(Phone phone, string name, DateTime? date = null)
        {
            phone.Tap("Add an Event");
            // The new-event form lists the default groups; seeing one means the form is ready for
            // typing.
            phone.WaitFor("Bob's co-workers");
            phone.Type("Event Name", name);
            if (date != null)
            {
                // Only the day is set, so the start keeps the form's default 17:00, which is what
                // StartOf expects.
                phone.Date("Start date and time", date.Value);
                phone.Date("End date and time (Optional)", date.Value);
            }
            phone.Tap("Done");
            // Bracketed names are overview entries, so this waits until the event is saved and
            // listed.
            return phone.WaitFor("[" + name + "]");
        }

        /// <summary>From a page with the "+" (add prompt, F4): adds a single guest to the events ticked by default.</summary>
        static string AddGuest(Phone phone, string first, string last)
        {
            phone.Tap(Plus);
            phone.Answer("Add new guest manually");
            phone.WaitFor("How many people in the party?");
            phone.Type("First name", first);
            phone.Type("Last name", last);
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            // Done without touching the ticks relies on the default: the open event's list, or the
            // only event, starts ticked.
            phone.Tap("Done");
            // Party rows are listed as "- " plus the names.
            return phone.WaitFor("- " + first + " " + last);
        }

        /// <summary>Opens an event's guest list from the events overview.</summary>
        static string OpenGuests(Phone phone, string eventName)
        {
            phone.Tap("Guests @ " + eventName);
            // The view selector shows even on an empty list, so it marks the list as loaded.
            return phone.WaitFor("segments:");
        }

        /// <summary>Opens a party from a guest list.</summary>
        static string OpenParty(Phone phone, string party)
        {
            phone.Tap(party);
            // Waits for the party's edit page.
            return phone.WaitFor("More Details");
        }

        /// <summary>How the events overview and the pickers show an event's start: its date at 17:00.</summary>
        static string StartOf(DateTime date) => date.Date.AddHours(17).ToString("f", Phone.Region);

        [Fact]
        public async Task EventsOverview_GroupedByDateWithRsvpSummaries()
        {
            // Disposal shuts the app down even when an assertion fails.
            await using var phone = await Phone.StartAsync();
            var screen = OpenGuestList(phone);
            Assert.Contains("No Events Found", screen);

            // With no event, "+" opens the new event first.
            phone.Tap(Plus);
            phone.WaitFor("Setup Guest List");
            phone.Tap("cancel_button.png");
            phone.WaitFor("No Events Found");

            var later = new DateTime(2031, 6, 14);
            var earlier = new DateTime(2031, 6, 13);
            // The later event is added first, so the order check below proves sorting by date, not
            // by insertion.
            AddEvent(phone, "Reception", later);
            screen = AddEvent(phone, "Rehearsal Dinner", earlier);
            Assert.DoesNotContain("No Events Found", screen);
            // The separators have two spaces on each side of the bullet; counts are of people, all
            // zero here.
            Assert.Contains("- [Rehearsal Dinner] | [" + StartOf(earlier) + "] | [0 Invited  •  0 Not Yet Invited  •  0 Total] | "
                + "[0 Attending  •  0 Declined  •  0 No Response] | Guests | Details", screen);
            Assert.True(screen.IndexOf("[Rehearsal Dinner]") < screen.IndexOf("[Reception]"), screen);

            // With events, "+" asks how to add guests.
            screen = phone.Tap(Plus);
            // No "Add existing guest" choice here, since there are no guests yet.
            Assert.Contains("[Add new guest manually] [Add new guest from Contacts] [Cancel]", screen);
            phone.Answer("Cancel");

            phone.Tap("All Guests");
            Assert.Contains("# All Guests", phone.WaitFor("No Guests Found"));
        }

        [Fact]
        public async Task AddEditDeleteEvent_NewEventGetsDefaultGroups()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);

            phone.Tap("Add an Event");
            var screen = phone.WaitFor("Bob's co-workers");
            Assert.Contains("# Add Event", screen);
            foreach (var group in new[] { "Ann's family", "Ann's friends", "Ann's co-workers", "Bob's family", "Bob's friends" })
                Assert.Contains(group, screen);
            // The form defaults to a year and a day from today at 17:00, shown as separate date
            // and time pickers.
            var weddingDay = DateTime.Today.AddYears(1).AddDays(1);
            Assert.Contains($"<Start date and time: {weddingDay:yyyy-MM-dd}>\n<TimePicker: 17:00>", screen);
            phone.Type("Event Name", "Reception");
            phone.Type("Venue (Optional)", "The Barn");
            phone.Do("time TimePicker 18:30");
            phone.Tap("Done");
            screen = phone.WaitFor("[Reception]");
            // 18.5 hours past midnight is the 18:30 picked above.
            Assert.Contains("[" + weddingDay.AddHours(18.5).ToString("f", Phone.Region) + "]", screen);

            // The start time changes on the event's page, through its time dialog.
            phone.Tap("Details");
            screen = phone.WaitFor("Bob's co-workers");
            // Each default group is shown with a count of 0 on a new event.
            Assert.Contains("Ann's family\n0", screen);
            Assert.Contains("time picker: 18:30", phone.Tap("Start time"));
            // 19.25 hours is 19:15; the page shows only the time ("t"), the overview the full date
            // and time ("f").
            Assert.Contains("Start time\n" + weddingDay.AddHours(19.25).ToString("t", Phone.Region), phone.Do("time Start time 19:15"));
            phone.Back();
            // The overview picks up the time changed on the event page once it is left.
            phone.WaitFor("[" + weddingDay.AddHours(19.25).ToString("f", Phone.Region) + "]");
            phone.Tap("Details");
            phone.Tap("Edit");
            screen = phone.WaitFor("# Edit Event Details");
            // The edit form keeps the venue entered when the event was added.
            Assert.Contains(": The Barn>", phone.WaitFor(": Reception>"));
            phone.Type("Event Name", "Wedding Reception");
            phone.Tap("Done");
            phone.WaitFor("# Event Details");
            phone.WaitFor("Wedding Reception");

            phone.Tap("Edit");
            phone.WaitFor("Delete Event");
            screen = phone.Tap("Delete Event");
            Assert.Contains("alert: Please Confirm", screen);
            Assert.Contains("Are you sure you want to delete Wedding Reception?", screen);
            phone.Answer("Delete this Event");
            screen = phone.WaitFor("No Events Found");
            // The asterisk marks the selected tab: deleting the last event stays on Guest List.
            Assert.Contains("tabs: Home | Tasks | Vendors | Payments | *Guest List*", screen);
        }

        [Fact]
        public async Task EventDetail_CountsOpenFilteredLists()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception");
            phone.Tap("Details");
            phone.WaitFor("Add Food Options");
            phone.Tap("Add Food Options");
            phone.Tap("Add a food option");
            phone.WaitFor("# Add Food Option");
            phone.Type("Food Option", "Beef");
            phone.Tap("Done");
            phone.WaitFor("- Beef");
            phone.Back();
            phone.Back();

            OpenGuests(phone, "Reception");
            phone.Tap(Plus);
            phone.Answer("Add new guest manually");
            phone.WaitFor("How many people in the party?");
            phone.Tap("Couple");
            phone.Type("First name", "Carl");
            phone.Type("Last name", "Diaz");
            phone.Type("First name#2", "Dana");
            phone.Type("Last name#2", "Diaz");
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            phone.Tap("Done");
            phone.WaitFor("- Carl Diaz and Dana Diaz");
            OpenParty(phone, "Carl Diaz and Dana Diaz");
            phone.Tap("Select group...");
            phone.WaitFor("# Select a Group");
            phone.Tap("Bob's friends");
            phone.Tap("Done");
            // The group name sits directly above the RSVP status once saved.
            phone.WaitFor("Bob's friends\nRSVP Status");
            // The first unchecked box is "Invitation sent"; answers only count once it is ticked.
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Invitation sent on");
            phone.Pick("Carl Diaz", "Attending");
            phone.Pick("Meal choice", "Beef");
            phone.Pick("Dana Diaz", "Declined");
            phone.Tap("Done");
            phone.WaitFor("# Guests");
            phone.Back();

            phone.Tap("Details @ Reception");
            // Counting a couple once in its group gives 1 for Bob's friends.
            var screen = phone.WaitFor("Bob's friends\n1");
            // Counts are of people: the couple makes 2 invited, and a decline still counts as
            // invited.
            Assert.Contains("Attending\n1\nDeclined\n1\nNo Response\n0\nInvited\n2\nNot Yet Invited\n0", screen);
            // Only Carl chose Beef, so its count is 1.
            Assert.Contains("Food Options\nBeef\n1", screen);
            Assert.Contains("Bob's family\n0", screen);

            phone.Tap("Attending");
            screen = phone.WaitFor("## Attending");
            Assert.Contains("# Guests - Attending", screen);
            Assert.Contains("- Carl Diaz", screen);
            // The Attending list holds people, not parties, so Dana is left out.
            Assert.DoesNotContain("Dana", screen);
            phone.Back();
            phone.Tap("Invited");
            screen = phone.WaitFor("## Declined");
            Assert.Contains("# Guests - Invited", screen);
            // The Invited list is split by answer, Attending before Declined.
            Assert.Contains("## Attending\n- Carl Diaz\n## Declined\n- Dana Diaz", screen);
            phone.Back();
            phone.Tap("Food Options");
            Assert.Contains("# Food Options", phone.WaitFor("- Beef"));
            phone.Back();
            phone.Tap("Groups");
            Assert.Contains("# Guest Groups", phone.WaitFor("- Bob's friends"));
            phone.Back();

            // A new start date saves at once.
            var moved = new DateTime(2031, 5, 2);
            // No Done is tapped; the new date is saved as soon as it is picked.
            phone.Tap("Start date");
            phone.Date("Start Date", moved);
            phone.WaitFor(moved.ToString("D", Phone.Region));
            phone.Back();
            // The time is untouched, so the moved event still starts at 17:00.
            phone.WaitFor("[" + StartOf(moved) + "]");
        }

        [Fact]
        public async Task GuestListViews_ByNameGroupRsvp_Remembered()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);

            // "+" on a guest list with no event opens the new event first.
            phone.Tap("All Guests");
            phone.WaitFor("No Guests Found");
            phone.Tap(Plus);
            phone.WaitFor("Setup Guest List");
            phone.Type("Event Name", "Reception");
            phone.Tap("Done");
            phone.WaitFor("# All Guests");
            phone.Back();
            phone.WaitFor("[Reception]");

            var screen = OpenGuests(phone, "Reception");
            Assert.Contains("segments: *By Name* | By Group | By RSVP Status", screen);
            Assert.Contains("No Guests Found", screen);
            AddGuest(phone, "Carl", "Diaz");
            screen = AddGuest(phone, "Zoe", "Adams");
            // By Name sorts by last name: Zoe Adams, added second, comes first.
            Assert.Contains("- Zoe Adams\n- Carl Diaz", screen);
            OpenParty(phone, "Zoe Adams");
            phone.Tap("Select group...");
            phone.WaitFor("# Select a Group");
            phone.Tap("Ann's friends");
            phone.Tap("Done");
            phone.WaitFor("Ann's friends\nRSVP Status");
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Invitation sent on");
            phone.Pick("Zoe Adams", "Attending");
            phone.Tap("Done");
            phone.WaitFor("segments:");

            phone.Tap("By Group");
            screen = phone.WaitFor("## Ann's friends");
            // Guests without a group are listed first, under "No group".
            Assert.Contains("## No group\n- Carl Diaz\n## Ann's friends\n- Zoe Adams", screen);
            phone.Back();
            screen = OpenGuests(phone, "Reception");
            // The chosen view is remembered when the list is reopened.
            Assert.Contains("segments: By Name | *By Group* | By RSVP Status", screen);
            phone.WaitFor("## Ann's friends");

            phone.Tap("By RSVP Status");
            screen = phone.WaitFor("## Attending");
            // Zoe answered after being invited; Carl was never invited.
            Assert.Contains("## Attending\n- Zoe Adams\n## Not Yet Invited\n- Carl Diaz", screen);

            // The header opens the event; a party opens its edit page.
            phone.Tap("Reception");
            phone.WaitFor("# Event Details");
            phone.Back();
            OpenParty(phone, "Carl Diaz");
            // Reads the current screen without waiting, since the party page is already open.
            Assert.Contains("# Edit Guests", phone.Screen);
            phone.Back();
            phone.Back();

            phone.Tap("All Guests");
            screen = phone.WaitFor("## Reception");
            // All Guests lists Carl Diaz before Zoe Adams, the reverse of the By Name view above.
            Assert.Contains("## Reception\n- Carl Diaz\n- Zoe Adams", screen);
        }

        [Fact]
        public async Task AddGuestsManually_FamilyWithPlusOneChildAndAddress()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception", new DateTime(2031, 6, 14));
            AddEvent(phone, "Brunch", new DateTime(2031, 6, 15));

            phone.Tap(Plus);
            phone.Answer("Add new guest manually");
            var screen = phone.WaitFor("How many people in the party?");
            Assert.Contains("# Add Guests", screen);
            // The plus-one switch starts off.
            Assert.Contains("<Include a Plus One?: off>", screen);
            phone.Tap("Family");
            phone.Pick("Title", "Dr.");
            phone.Type("First name", "Eve");
            phone.Type("Last name", "Young");
            // Marks the second person's name as unknown; that person is later shown as "guest".
            phone.Toggle("Name unknown?");
            phone.Tap("Add a guest to this party");
            // The "#3" fields belong to the third person, after the unnamed second one.
            phone.Type("First name#3", "Gus");
            phone.Type("Last name#3", "Young");
            phone.Toggle("Is this guest a child?");
            // This fourth row is left blank and is dropped, so the party has three people.
            phone.Tap("Add a guest to this party");
            phone.Tap("Address (Optional)");
            phone.WaitFor("# Address");
            phone.Type("Address", "2 Oak Rd");
            phone.Type("City", "Dover");
            phone.Tap("Done");
            // Address lines are joined with " / " in the summary.
            phone.WaitFor("[2 Oak Rd / Dover");
            phone.Type("Phone (Optional)", "555-0101");
            phone.Type("Email (Optional)", "eve@example.org");
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            // Ticks Brunch only; Reception must end up with no guests.
            phone.Tap("Brunch");
            phone.Tap("Done");

            // The unnamed guest counts too: 3 people.
            screen = phone.WaitFor("3 Not Yet Invited  •  3 Total");
            Assert.Contains("- [Brunch] | [" + StartOf(new DateTime(2031, 6, 15)) + "] | [0 Invited  •  3 Not Yet Invited  •  3 Total]", screen);
            Assert.Contains("- [Reception] | [" + StartOf(new DateTime(2031, 6, 14)) + "] | [0 Invited  •  0 Not Yet Invited  •  0 Total]", screen);
            OpenGuests(phone, "Brunch");
            screen = OpenParty(phone, "Dr. Eve Young, guest, and Gus Young");
            Assert.Contains("[Dr. Eve Young / guest / Gus Young]", screen);
            phone.Tap("Dr. Eve Young / guest / Gus Young");
            screen = phone.WaitFor("# Edit Guest Names");
            // Gus is the child with a known name; the "on" below belongs to the unnamed guest.
            Assert.Contains("<First name: Gus>\n<Last name: Young>\nName unknown?\n<Name unknown?: off>\nIs this guest a child?\n<Is this guest a child?: on>", screen);
            Assert.Contains("<Name unknown?: on>", screen);
            Assert.Contains("<Phone (Optional): 555-0101>\n<Email (Optional): eve@example.org>", screen);
        }

        [Fact]
        public async Task Checks_PrimaryNameAndAnEventAreRequired()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception");

            phone.Tap(Plus);
            phone.Answer("Add new guest manually");
            phone.WaitFor("How many people in the party?");
            phone.Tap("Couple");
            phone.Pick("Title", "Mr.");
            // A title alone is not a name.
            var screen = phone.Tap("Next");
            Assert.Contains("alert: Missing Information\n  Please add the name of at least one person.", screen);
            phone.Answer("OK");
            Assert.Contains("# Add Guests", phone.Screen);

            // The plus-one left blank is dropped; the only event starts ticked.
            phone.Type("Last name", "Diaz");
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            // The only event starts ticked, so this tap unticks it and Done is refused.
            phone.Tap("Reception");
            screen = phone.Tap("Done");
            Assert.Contains("alert: Oops\n  Please select one or more events.", screen);
            phone.Answer("OK");
            phone.Tap("Reception");
            phone.Tap("Done");
            screen = phone.WaitFor("1 Not Yet Invited  •  1 Total");
            OpenGuests(phone, "Reception");
            // A person with title and last name only is shown as "Mr. Diaz".
            phone.WaitFor("- Mr. Diaz");
        }

        [Fact]
        public async Task ImportGuestFromContacts_PrefillsNames()
        {
            var contacts = Path.GetTempFileName();
            File.WriteAllText(contacts, @"[
                { ""prefix"": ""Dr."", ""firstName"": ""Eve"", ""lastName"": ""Young"", ""phones"": [""555-0101""], ""emails"": [""eve@example.org""],
                  ""addresses"": [ { ""street"": ""2 Oak Rd"", ""city"": ""Dover"", ""region"": ""DE"", ""postalCode"": ""19901"", ""country"": ""US"" } ] },
                { ""firstName"": ""Frank"", ""lastName"": ""Adams"" },
                { ""firstName"": ""Cher"" } ]");
            try
            {
                // The app reads contacts from this file; it is disposed at the end of the try
                // block, before the file is deleted.
                await using var phone = await Phone.StartAsync("--contacts", contacts);
                OpenGuestList(phone);
                AddEvent(phone, "Reception");

                phone.Tap(Plus);
                phone.Answer("Add new guest from Contacts");
                var screen = phone.WaitFor("- Dr. Eve Young");
                Assert.Contains("# Select a Contact", screen);
                // Contacts are sorted by last name and shown with their prefix.
                Assert.Contains("- Frank Adams\n- Dr. Eve Young", screen);
                Assert.DoesNotContain("Cher", screen);
                phone.Tap("Dr. Eve Young");
                phone.Tap("Next");
                screen = phone.WaitFor("How many people in the party?");
                Assert.Contains("<Title: Dr.>\n<First name: Eve>\n<Last name: Young>", screen);
                // The contact's address is summarised as the street, then "City, REGION postcode".
                Assert.Contains("[2 Oak Rd / Dover, DE 19901]\n<Phone (Optional): 555-0101>\n<Email (Optional): eve@example.org>", screen);
                phone.Tap("Next");
                phone.WaitFor("Which events are they invited to?");
                phone.Tap("Done");
                phone.WaitFor("1 Not Yet Invited  •  1 Total");
                OpenGuests(phone, "Reception");
                phone.WaitFor("- Dr. Eve Young");
            }
            finally
            {
                File.Delete(contacts);
            }
        }

        [Fact]
        public async Task EditGuestParty_SavesEveryDetail()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception", new DateTime(2031, 6, 14));
            AddEvent(phone, "Brunch", new DateTime(2031, 6, 15));
            OpenGuests(phone, "Reception");
            AddGuest(phone, "Carl", "Diaz");

            var screen = OpenParty(phone, "Carl Diaz");
            Assert.Contains("# Edit Guests", screen);
            Assert.Contains("<RSVP Status: Has not responded>", screen);
            phone.Tap("Carl Diaz");
            phone.WaitFor("# Edit Guest Names");
            phone.Type("First name", "Carlos");
            phone.Tap("Done");
            phone.WaitFor("[Carlos Diaz]");
            phone.Tap("Select group...");
            phone.WaitFor("# Select a Group");
            phone.Tap("Ann's family");
            phone.Tap("Done");
            phone.WaitFor("Ann's family\nRSVP Status");
            // Ticks "Invitation sent", the first unchecked box.
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Invitation sent on");
            phone.Pick("Carlos Diaz", "Attending");
            // With the invitation ticked, the first unchecked box is now "Thank you note sent".
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Thank you note sent");
            phone.Type("Gift received", "Vase");
            phone.Type("Guest Notes", "No nuts");
            phone.Tap("Add to more events");
            screen = phone.WaitFor("Which events would you like to add Carlos Diaz to?");
            Assert.Contains("- Brunch", screen);
            // Events the party is already in are not offered.
            Assert.DoesNotContain("- Reception", screen);
            phone.Tap("Brunch");
            phone.Tap("Done");
            phone.WaitFor("# Edit Guests");
            phone.Tap("Done");
            phone.WaitFor("- Carlos Diaz");

            screen = OpenParty(phone, "Carlos Diaz");
            Assert.Contains("Ann's family", screen);
            Assert.Contains("<RSVP Status: Attending>", screen);
            // The invitation date defaults to today.
            Assert.Contains("[checkbox_checked.png]\nInvitation sent\nInvitation sent on\n" + DateTime.Today.ToString("D", Phone.Region), screen);
            Assert.Contains("[checkbox_checked.png]\nThank you note sent", screen);
            Assert.Contains("<Gift received: Vase>", screen);
            Assert.Contains("<Guest Notes: No nuts>", screen);
            // The button is gone once the party is in every event.
            Assert.DoesNotContain("Add to more events", screen);
            phone.Back();
            phone.Back();
            // Carlos attended Reception; at Brunch he is uninvited.
            screen = phone.WaitFor("[1 Attending  •  0 Declined  •  0 No Response]");
            Assert.Contains("- [Brunch] | [" + StartOf(new DateTime(2031, 6, 15)) + "] | [0 Invited  •  1 Not Yet Invited  •  1 Total]", screen);
            OpenGuests(phone, "Brunch");
            phone.WaitFor("- Carlos Diaz");
        }

        [Fact]
        public async Task Remove_DeletesTheEventsPartyOrDetachesTheOnlyOne()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception", new DateTime(2031, 6, 14));
            AddEvent(phone, "Brunch", new DateTime(2031, 6, 15));
            OpenGuests(phone, "Reception");
            AddGuest(phone, "Carl", "Diaz");
            OpenParty(phone, "Carl Diaz");
            phone.Tap("Add to more events");
            phone.WaitFor("Which events would you like to add Carl Diaz to?");
            phone.Tap("Brunch");
            phone.Tap("Done");
            phone.WaitFor("# Edit Guests");

            // Cancel keeps the party; the person has a party in another event, so this one goes.
            var screen = phone.Tap("Remove from Reception");
            Assert.Contains("alert: Please Confirm\n  Are you sure you want to remove these guests?", screen);
            phone.Answer("Cancel");
            phone.Tap("Remove from Reception");
            phone.Answer("Remove");
            // The person also has a party at Brunch, so Reception's party is deleted outright.
            phone.WaitFor("No Guests Found");
            phone.Back();

            // The person's only party is kept, without its event.
            OpenGuests(phone, "Brunch");
            OpenParty(phone, "Carl Diaz");
            phone.Tap("Remove from Brunch");
            phone.Answer("Remove");
            phone.WaitFor("No Guests Found");
            phone.Back();
            // The only party is kept but no longer counted for Brunch.
            screen = phone.WaitFor("- [Brunch] | [" + StartOf(new DateTime(2031, 6, 15)) + "] | [0 Invited  •  0 Not Yet Invited  •  0 Total]");
            Assert.DoesNotContain("1 Total", screen);
            phone.Tap("All Guests");
            // Parties without an event are listed under "No event".
            phone.WaitFor("## No event\n- Carl Diaz");

            // A party without an event is deleted.
            screen = OpenParty(phone, "Carl Diaz");
            // A party without an event offers removal instead of "Remove from" an event.
            Assert.Contains("Remove these guests", screen);
            phone.Tap("Remove these guests");
            phone.Answer("Remove");
            phone.WaitFor("No Guests Found");
        }

        [Fact]
        public async Task RsvpCounts_FollowInvitationAndEachPersonsAnswer()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception");
            OpenGuests(phone, "Reception");
            // Zed stays uninvited throughout, to check that Not Yet Invited is counted apart.
            AddGuest(phone, "Zed", "Zane");
            phone.Tap(Plus);
            phone.Answer("Add new guest manually");
            phone.WaitFor("How many people in the party?");
            phone.Tap("Family");
            phone.Type("First name", "Eve");
            phone.Type("Last name", "Young");
            phone.Type("First name#2", "Hal");
            phone.Type("Last name#2", "Young");
            phone.Tap("Add a guest to this party");
            phone.Type("First name#3", "Gus");
            phone.Type("Last name#3", "Young");
            phone.Tap("Next");
            phone.WaitFor("Which events are they invited to?");
            phone.Tap("Done");
            phone.WaitFor("- Eve Young, Hal Young, and Gus Young");

            // Answers count only once the invitation is sent.
            OpenParty(phone, "Eve Young, Hal Young, and Gus Young");
            // Answers picked before the invitation is ticked.
            phone.Pick("Eve Young", "Attending");
            phone.Pick("Hal Young", "Declined");
            phone.Tap("Done");
            phone.WaitFor("segments:");
            phone.Back();
            var screen = phone.WaitFor("[Reception]");
            // Four people, none invited: the answers are not counted yet.
            Assert.Contains("[0 Invited  •  4 Not Yet Invited  •  4 Total] | [0 Attending  •  0 Declined  •  0 No Response]", screen);

            OpenGuests(phone, "Reception");
            OpenParty(phone, "Eve Young, Hal Young, and Gus Young");
            phone.Tap("checkbox_unchecked.png");
            phone.WaitFor("Invitation sent on");
            phone.Tap("Done");
            phone.WaitFor("segments:");
            phone.Tap("By RSVP Status");
            screen = phone.WaitFor("## Not Yet Invited");
            // Sections run Attending, No Response, Declined, then Not Yet Invited.
            Assert.Contains("## Attending\n- Eve Young\n## No Response\n- Gus Young\n## Declined\n- Hal Young\n## Not Yet Invited\n- Zed Zane", screen);
            // Views are remembered, so this restores By Name for the later visits.
            phone.Tap("By Name");
            phone.Back();
            screen = phone.WaitFor("3 Invited");
            Assert.Contains("[3 Invited  •  1 Not Yet Invited  •  4 Total] | [1 Attending  •  1 Declined  •  1 No Response]", screen);

            // Taking the invitation back clears the answers' dates: nobody counts as invited.
            OpenGuests(phone, "Reception");
            OpenParty(phone, "Eve Young, Hal Young, and Gus Young");
            // Unticking the invitation uncounts all three again.
            phone.Tap("checkbox_checked.png");
            phone.WaitFor("Invitation not sent");
            phone.Tap("Done");
            phone.WaitFor("segments:");
            phone.Back();
            screen = phone.WaitFor("0 Invited");
            Assert.Contains("[0 Invited  •  4 Not Yet Invited  •  4 Total] | [0 Attending  •  0 Declined  •  0 No Response]", screen);
        }

        [Fact]
        public async Task FoodOptions_AddRenameDelete()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception");
            phone.Tap("Details");
            phone.WaitFor("Add Food Options");
            phone.Tap("Add Food Options");
            var screen = phone.WaitFor("## Reception");
            Assert.Contains("# Food Options", screen);
            foreach (var name in new[] { "Fish", "Beef" })
            {
                phone.Tap("Add a food option");
                phone.WaitFor("# Add Food Option");
                phone.Type("Food Option", name);
                phone.Tap("Done");
                phone.WaitFor("- " + name);
            }

            // Tapping an existing option opens it for editing, with a remove button.
            phone.Tap("Fish");
            phone.WaitFor("Remove from Reception");
            phone.Type("Food Option", "Salmon");
            phone.Tap("Done");
            phone.WaitFor("- Salmon");
            phone.Tap("Salmon");
            phone.WaitFor("Remove from Reception");
            screen = phone.Tap("Remove from Reception");
            // The confirm button names the kind of item deleted.
            Assert.Contains("alert: Please Confirm\n  Are you sure you want to delete Salmon?\n  [Cancel] [Delete this Food Option]", screen);
            phone.Answer("Delete this Food Option");
            phone.WaitFor("## Reception\n- Beef\nAdd a food option");
            phone.Back();
            // The remaining option shows a count of 0 and comes before Groups.
            screen = phone.WaitFor("Food Options\nBeef\n0\nGroups");
            Assert.DoesNotContain("Salmon", screen);
        }

        [Fact]
        public async Task Groups_AddRenameDelete()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception");
            phone.Tap("Details");
            phone.WaitFor("Bob's co-workers");
            phone.Tap("Groups");
            var screen = phone.WaitFor("- Bob's friends");
            Assert.Contains("# Guest Groups", screen);
            // A new event gets six default groups, listed alphabetically.
            Assert.Contains("## Reception\n- Ann's co-workers\n- Ann's family\n- Ann's friends\n- Bob's co-workers\n- Bob's family\n- Bob's friends\nAdd a group", screen);

            phone.Tap("Add a group");
            phone.WaitFor("# Add Group");
            phone.Type("Group name", "Neighbors");
            phone.Tap("Done");
            phone.WaitFor("- Neighbors");
            phone.Tap("Bob's family");
            phone.WaitFor("Remove from Reception");
            phone.Type("Group name", "Bob's parents");
            phone.Tap("Done");
            phone.WaitFor("- Bob's parents");
            phone.Tap("Ann's co-workers");
            phone.WaitFor("Remove from Reception");
            screen = phone.Tap("Remove from Reception");
            // Groups use the same confirmation as food options, with their own button label.
            Assert.Contains("Are you sure you want to delete Ann's co-workers?\n  [Cancel] [Delete this Group]", screen);
            phone.Answer("Delete this Group");
            phone.WaitFor("## Reception\n- Ann's family");
            phone.Back();
            // New and renamed groups start at 0.
            screen = phone.WaitFor("Neighbors\n0");
            Assert.Contains("Bob's parents\n0", screen);
            Assert.DoesNotContain("Ann's co-workers", screen);
            Assert.DoesNotContain("Bob's family", screen);
        }

        [Fact]
        public async Task BlankNames_EventFoodOptionAndGroupAreRefused()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            phone.Tap("Add an Event");
            phone.WaitFor("Bob's co-workers");
            // Done with an empty name is refused with an alert.
            var screen = phone.Tap("Done");
            Assert.Contains("alert: Missing Information\n  Please enter the name of the event.", screen);
            phone.Answer("OK");

            // Food options and groups can be added from the unsaved event form.
            phone.Tap("Add a food option");
            phone.WaitFor("# Add Food Option");
            screen = phone.Tap("Done");
            Assert.Contains("alert: Missing Information\n  Please enter the name of the food option.", screen);
            phone.Answer("OK");
            // Cancelling the refused option returns to the event form.
            phone.Tap("cancel_button.png");
            phone.WaitFor("# Add Event");

            phone.Tap("Add a group");
            phone.WaitFor("# Add Group");
            screen = phone.Tap("Done");
            Assert.Contains("alert: Missing Information\n  Please enter the name of the group.", screen);
            phone.Answer("OK");
            phone.Tap("cancel_button.png");
            screen = phone.WaitFor("# Add Event");
            // The refused option was not added, and the default groups are unchanged.
            Assert.Contains("Food Options\nAdd a food option\nGroups\nAnn's co-workers", screen);
            Assert.Contains("Bob's friends\nAdd a group", screen);
            // Cancelling the form saves nothing.
            phone.Tap("cancel_button.png");
            phone.WaitFor("No Events Found");
        }

        [Fact]
        public async Task AddExistingGuests_ToAnotherEvent()
        {
            await using var phone = await Phone.StartAsync();
            OpenGuestList(phone);
            AddEvent(phone, "Reception", new DateTime(2031, 6, 14));
            AddEvent(phone, "Brunch", new DateTime(2031, 6, 15));
            OpenGuests(phone, "Reception");
            AddGuest(phone, "Carl", "Diaz");
            AddGuest(phone, "Zoe", "Adams");
            phone.Back();

            OpenGuests(phone, "Brunch");
            var screen = phone.Tap(Plus);
            // "Add existing guest" is offered only while some guest is missing from this event.
            Assert.Contains("[Add new guest manually] [Add existing guest] [Add new guest from Contacts] [Cancel]", screen);
            phone.Answer("Add existing guest");
            screen = phone.WaitFor("- Zoe Adams");
            Assert.Contains("# Add Existing Guests", screen);
            Assert.Contains("Which guests would you like to add to the Brunch event?", screen);
            Assert.Contains("- Carl Diaz", screen);
            phone.Tap("Carl Diaz");
            phone.Tap("Next");
            phone.WaitFor("segments:");
            screen = phone.WaitFor("- Carl Diaz");
            Assert.DoesNotContain("Zoe Adams", screen);

            // Zoe is still missing from the brunch; once she is added, nobody is.
            phone.Tap(Plus);
            phone.Answer("Add existing guest");
            screen = phone.WaitFor("- Zoe Adams");
            // Guests already in the event are not offered again.
            Assert.DoesNotContain("Carl Diaz", screen);
            phone.Tap("Zoe Adams");
            phone.Tap("Next");
            phone.WaitFor("segments:");
            phone.WaitFor("- Zoe Adams");
            screen = phone.Tap(Plus);
            // With every guest in Brunch, the existing-guest choice is gone.
            Assert.Contains("[Add new guest manually] [Add new guest from Contacts] [Cancel]", screen);
            phone.Answer("Cancel");
            phone.Back();
            // Added existing guests start as not yet invited.
            phone.WaitFor("- [Brunch] | [" + StartOf(new DateTime(2031, 6, 15)) + "] | [0 Invited  •  2 Not Yet Invited  •  2 Total]");
        }
    }
}

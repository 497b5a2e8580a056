using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>
    /// Vendors, the business directory and business pages, driven from the start as a user does.
    /// </summary>
    public class VendorTests
    {
        [Fact]
        public async Task VendorList_StubsByTypeByNameAndTheRememberedSegment()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();

            phone.Tap("Vendors");
            var screen = phone.WaitFor("- Venue Details");
            // No wedding country and a probe ad that never fills: no Search segment.
            Assert.Contains("segments: *By Type* | By Name", screen);
            Assert.Contains("## Florist\n- Florist Details\n", screen);

            phone.Tap("By Name");
            // Stubs have no name, so By Name is empty on a fresh account.
            phone.WaitFor("No Vendors Found");
            phone.Tap("By Type");
            phone.Tap("Venue Details");
            screen = phone.WaitFor("Venue Information");
            Assert.Contains("Add Details", screen);
            phone.Back();

            // The segment last chosen is kept across logging out and back in.
            phone.Tap("By Name");
            LogInAgain(phone);
            phone.Tap("Vendors");
            phone.WaitFor("segments: By Type | *By Name*");
            phone.WaitFor("No Vendors Found");
        }

        [Fact]
        public async Task AddVendor_SavedWithTheStandardTasks()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenVendors(phone);

            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- Photographer\n");
            phone.Tap("Photographer");
            var screen = phone.WaitFor("Enter Photographer Details");
            Assert.Contains("# Edit Photographer", screen);
            phone.Type("Company", "Lens Studio");
            phone.Type("Phone", "5035550123");
            phone.Tap("Done");
            phone.WaitFor("action sheet: Would you like to add the standard tasks for this business?\n  [Save vendor with tasks] [Save vendor without tasks]");
            phone.Answer("Save vendor with tasks");

            screen = phone.WaitFor("- Lens Studio");
            Assert.Contains("# ValviRa > Vendors", screen);
            // Within a type, rows are sorted by their shown name: "Lens Studio" comes before
            // "Photographer Details", and "Florist Details" before "Rosa Flowers".
            Assert.Contains("## Photographer\n- Lens Studio\n- Photographer Details\n", screen);
            phone.Tap("Lens Studio");
            screen = phone.WaitFor("Choose the photo package");
            // Saving with tasks added two standard tasks for a photographer.
            Assert.Contains("All Tasks\n2\n", screen);
        }

        [Fact]
        public async Task AddVendor_WithoutTasks_BlankCompanyStaysAStub()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenVendors(phone);

            AddVendor(phone, "Florist", "Rosa Flowers");
            phone.WaitFor("- Rosa Flowers");
            phone.Tap("Rosa Flowers");
            var screen = phone.WaitFor("Florist Information");
            Assert.DoesNotContain("Next Task to Do", screen);
            Assert.DoesNotContain("All Tasks", screen);
            phone.Back();

            // No check on the company: a blank one leaves a second stub of the type.
            AddVendor(phone, "Florist", "");
            // A blank company is saved as a stub, so two unnamed Florist rows sort before the
            // named one.
            phone.WaitFor("## Florist\n- Florist Details\n- Florist Details\n- Rosa Flowers\n");
        }

        [Fact]
        public async Task VendorDetail_ContactPhoneWebsiteAndTasks()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenVendors(phone);
            AddVendor(phone, "Florist", "Rosa Flowers", "5035550101", "www.rosaflowers.example", "Rosa", "Diaz");

            phone.Tap("Rosa Flowers");
            var screen = phone.WaitFor("Florist Information");
            Assert.Contains("# Florist Details", screen);
            Assert.Contains("Rosa Flowers\nRosa Diaz\n[5035550101]\n[www.rosaflowers.example]\n", screen);

            // Tap returns the screen after the tap, so the hand-off to another app can be asserted
            // directly.
            Assert.Contains("handed to another app: VIEW tel:5035550101", phone.Tap("5035550101"));
            screen = phone.Tap("www.rosaflowers.example");
            // The website is sent through the redirect with the typed text as u and the vendor
            // type as t. Only the prefix up to d= is fixed.
            Assert.Contains("handed to another app: VIEW https://www.vendorredirects.example/app/redirect/?u=www.rosaflowers.example&t=Florist&d=", screen);

            phone.Tap("Add a Task");
            screen = phone.WaitFor("# Add Task");
            Assert.Contains("Vendor\nRosa Flowers", screen);
            phone.Type("Task name", "Pick the bouquet");
            phone.Tap("Add");
            screen = phone.WaitFor("Next Task to Do");
            Assert.Contains("Pick the bouquet", screen);
            Assert.Contains("All Tasks\n1\n", screen);

            phone.Tap("All Tasks");
            screen = phone.WaitFor("- [checkbox_unchecked.png] | Pick the bouquet");
            Assert.Contains("segments: *To Do* | Completed", screen);

            // A task renamed from there shows renamed as the next task to do.
            phone.Tap("Pick the bouquet");
            // The first tap opens the task; the second taps its name, shown as a link, to edit it.
            phone.Tap("Pick the bouquet");
            phone.Type("Task name", "Pick the roses");
            phone.Tap("Done");
            phone.WaitFor("[Pick the roses]");
            // Two Backs return from the task editor and the task list to the vendor's page.
            phone.Back();
            phone.Back();
            screen = phone.WaitFor("Next Task to Do");
            Assert.Contains("Pick the roses", screen);
            Assert.DoesNotContain("Pick the bouquet", screen);

            phone.Tap("Notes");
            phone.WaitFor("# Note");
            phone.Type("ExpandableEditor", "Ask for peonies");
            phone.Tap("Done");
            phone.WaitFor("Notes\n1\n");
        }

        [Fact]
        public async Task VendorPages_Offline_AskForTheNetwork()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");
            OpenVendors(phone);
            AddVendor(phone, "Florist", "Rosa Flowers", website: "www.rosaflowers.example");
            phone.Tap("By Type");
            phone.WaitFor("- Rosa Flowers");
            phone.Tap("Rosa Flowers");
            phone.WaitFor("Search for Florists");

            // Offline makes the app see no network, while the backend keeps running.
            phone.Offline = true;
            var screen = phone.Tap("www.rosaflowers.example");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.\n  [OK]", screen);
            Assert.DoesNotContain("handed to another app", screen);
            phone.Answer("OK");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.", phone.Tap("Search for Florists"));
            phone.Answer("OK");
            Assert.Contains("# Florist Details", phone.Screen);

            phone.Offline = false;
            phone.Tap("Search for Florists");
            phone.WaitFor("- Pearl District Flowers");
            phone.Offline = true;
            // The business list's alert ends "to the Internet." while detail pages add "to
            // continue". The two checks match different text.
            Assert.Contains("alert: Network Required\n  Please connect to the Internet.\n", phone.Tap("Pearl District Flowers"));
            phone.Answer("OK");
            Assert.Contains("# Florists", phone.Screen);
            // Typing a place offline raises the same alert, and no place results appear.
            Assert.Contains("alert: Network Required\n  Please connect to the Internet.\n", phone.Type("Enter a city, town or zip/postal code", "Aus"));
            phone.Answer("OK");
            Assert.DoesNotContain("Austin", phone.Screen);

            phone.Offline = false;
            // Typing into the name field, even blank, runs the search again now that the network
            // is back.
            phone.Type("Search by name (optional)", "");
            phone.WaitFor("- Pearl District Flowers");
            phone.Tap("Pearl District Flowers");
            phone.WaitFor("[Send a Message]");
            phone.Offline = true;
            // A website link on a business page is blocked offline, just like a saved vendor's
            // website.
            screen = phone.Tap("pearlflowers.test");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.", screen);
            Assert.DoesNotContain("handed to another app", screen);
        }

        [Fact]
        public async Task EditVendor_StubNameBlankedAddressThroughItsPage()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenVendors(phone);
            phone.Tap("Venue Details");
            phone.WaitFor("Add Details");

            phone.Tap("Add Details");
            var screen = phone.WaitFor("Enter Venue Details");
            Assert.Contains("# Edit Venue", screen);
            // The empty angle brackets show a stub's company field starts blank.
            Assert.Contains("<Company>\n", screen);
            phone.Type("Company", "Grand Hall");
            phone.Tap("Address");
            phone.WaitFor("<Zip / Postal code>");
            phone.Type("Address", "1 River Rd");
            phone.Type("City", "Hood River");
            // The state is shown upper-cased: "or" becomes "OR".
            phone.Type("State / Province / Region", "or");
            phone.Type("Zip / Postal code", "97031");
            phone.Type("Country", "US");
            phone.Tap("Done");
            // Country is not part of the address line.
            phone.WaitFor("[1 River Rd / Hood River, OR 97031]");
            phone.Tap("Done");

            screen = phone.WaitFor("Grand Hall");
            Assert.Contains("# Venue Details", screen);
            phone.WaitFor("Grand Hall\n1 River Rd / Hood River, OR 97031\n");
            phone.Back();
            phone.Tap("By Name");
            // Once the stub has a company, it is listed By Name as well.
            phone.WaitFor("- Grand Hall");
        }

        [Fact]
        public async Task DeleteVendor_EachConfirmationTheCodeChooses()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            OpenVendors(phone);

            // The only vendor of its type, a stub without tasks.
            phone.Tap("Favors Details");
            phone.WaitFor("Favors Information");
            phone.Tap("trash_button.png");
            phone.WaitFor("alert: Please Confirm\n  Are you sure you want to delete Favors?\n  [Cancel] [Delete]");
            phone.Answer("Delete");
            // With Favors gone, Dress Shop is followed directly by Florist; types are listed in
            // order.
            var screen = phone.WaitFor("## Dress Shop\n- Dress Shop Details\n## Florist\n");
            Assert.Contains("# ValviRa > Vendors", screen);

            // The only one, a stub with tasks: Cancel keeps it.
            phone.Tap("Venue Details");
            phone.WaitFor("Book the venue");
            phone.Tap("trash_button.png");
            // A stub with tasks names them in the prompt; a stub without tasks does not.
            phone.WaitFor("Are you sure you want to delete Venue and its tasks?");
            phone.Answer("Cancel");
            Assert.Contains("Venue Information", phone.Screen);
            phone.Back();

            // Delete takes its tasks along: gone from the app after a pull, deleted in the backend.
            phone.Tap("Bakery Details");
            phone.WaitFor("Order the cake");
            phone.Tap("trash_button.png");
            phone.WaitFor("Are you sure you want to delete Bakery and its tasks?");
            phone.Answer("Delete");
            phone.WaitFor("# ValviRa > Vendors");
            // The deleted task stays in the backend as a row with deleted set, not removed. The
            // app only drops it after the pull below.
            PaymentTests.WaitForBackendRow(phone, "Task", t => (string)t["name"] == "Order the cake" && (bool)t["deleted"]);
            phone.Tap("Tasks");
            phone.Tap("By Date");
            // The task list only drops the deleted task after a pull.
            phone.Do("pull");
            phone.WaitFor("Set your budget");
            Assert.DoesNotContain("Order the cake", phone.Screen);
            phone.Tap("Home");
            phone.WaitFor("24 tasks to do");
            phone.Tap("Vendors");
            phone.Tap("Venue Details");
            phone.WaitFor("Venue Information");

            // The only one and not a stub: it goes back to a stub, on the same page.
            phone.Tap("Add Details");
            phone.WaitFor("Enter Venue Details");
            phone.Type("Company", "Grand Hall");
            phone.Type("Phone", "5035550199");
            phone.Tap("Done");
            phone.WaitFor("[5035550199]");
            phone.Tap("trash_button.png");
            // The only vendor of its type with details is not deleted. It is reset to a stub,
            // keeping its tasks, and the page stays open.
            phone.WaitFor("Are you sure you want to remove Grand Hall as your Venue?");
            phone.Answer("Delete");
            screen = phone.WaitFor("Add Details");
            Assert.Contains("# Venue Details", screen);
            Assert.DoesNotContain("5035550199", screen);
            Assert.Contains("Book the venue", screen);
            phone.Back();

            // Another vendor of the same type: it is deleted and the page closes.
            AddVendor(phone, "Florist", "Rosa Flowers");
            phone.Tap("Rosa Flowers");
            phone.WaitFor("Florist Information");
            phone.Tap("trash_button.png");
            // A vendor with another of its type is deleted outright, and the app returns to the
            // list.
            phone.WaitFor("Are you sure you want to delete Rosa Flowers?");
            phone.Answer("Delete");
            // The trailing "## " ensures the Florist section ends after its stub.
            screen = phone.WaitFor("## Florist\n- Florist Details\n## ");
            Assert.DoesNotContain("Rosa Flowers", screen);
            Assert.Contains("## Venue\n- Venue Details\n", screen);
        }

        [Fact]
        public async Task VendorSearch_PlaceNameCurrentLocationAndTheSavedLocation()
        {
            // The device location is given as latitude, longitude and postcode. The postcode is
            // what Use Current Location resolves below.
            await using var phone = await Phone.StartAsync("--location", "45.5203,-122.6843,97205");
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");

            phone.Tap("Vendors");
            var screen = phone.WaitFor("- Photographers");
            Assert.Contains("segments: *Search* | By Type | By Name", screen);
            phone.Tap("Photographers");
            screen = phone.WaitFor("Hillsboro Wedding Photography");
            Assert.Contains("# Photographers", screen);
            // The wedding's place is also the first search location; a business with a profile gets the premier cell.
            Assert.Contains("<Enter a city, town or zip/postal code: Portland, OR>", screen);
            // The premier cell shows no distance, while ordinary rows end with one.
            Assert.Contains("- Rose City Photo | 1200 SW Morrison St, Portland | (503) 555-0101\n", screen);
            Assert.Contains("- Bridgetown Studios | 415 NE Broadway, Portland | (503) 555-0102 | 1.1 mi\n", screen);

            // The name filter ignores case: "bridge" finds "Bridgetown Studios".
            phone.Type("Search by name (optional)", "bridge");
            screen = phone.WaitFor("<Search by name (optional): bridge>");
            Assert.DoesNotContain("Rose City Photo", screen);
            Assert.Contains("- Bridgetown Studios", screen);
            phone.Type("Search by name (optional)", "");
            phone.WaitFor("- Rose City Photo");

            phone.Type("Enter a city, town or zip/postal code", "Aus");
            phone.WaitFor("- Austin | Texas, Travis, United States");
            phone.Tap("Austin");
            screen = phone.WaitFor("- Lone Star Lens");
            Assert.Contains("<Enter a city, town or zip/postal code: Austin, TX>", screen);
            Assert.DoesNotContain("Portland", screen);

            // The chosen place is kept for the next search.
            phone.Back();
            phone.Tap("Caterers");
            screen = phone.WaitFor("- Austin Smokehouse Catering");
            Assert.Contains("<Enter a city, town or zip/postal code: Austin, TX>", screen);

            // The device's place: its postcode's first match.
            phone.Type("Enter a city, town or zip/postal code", "");
            phone.Tap("Use Current Location");
            // Postcode 97205 resolves to Portland, OR, so the Austin results are replaced.
            screen = phone.WaitFor("<Enter a city, town or zip/postal code: Portland, OR>");
            Assert.DoesNotContain("Austin Smokehouse Catering", screen);
        }

        [Fact]
        public async Task VendorSearchGate_AndPlaceSearchRules()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();

            // No wedding country: the probe ad never fills, so there is no search.
            OpenVendors(phone);
            phone.Tap("Venue Details");
            Assert.DoesNotContain("Search for Venues", phone.WaitFor("Book the venue"));
            phone.Back();

            // A wedding country outside the config's list: still none.
            SetWeddingLocation(phone, "Lond", "London");
            phone.Tap("Venue Details");
            Assert.DoesNotContain("Search for Venues", phone.WaitFor("Book the venue"));
            phone.Back();

            // In a listed country: the Vendors tab, pulled to refresh, turns segment 0 into Search.
            SetWeddingLocation(phone, "Toro", "Toronto");
            // The Vendors tab only picks up the new country after a pull.
            phone.Do("pull");
            // Search becomes the first segment and is selected, listing categories.
            phone.WaitFor("segments: *Search* | By Type | By Name\n- Bakeries\n");
            phone.Tap("By Type");
            phone.Tap("Venue Details");
            phone.WaitFor("Search for Venues");
            phone.Tap("Search for Venues");
            var screen = phone.WaitFor("- Distillery Hall");
            Assert.Contains("<Enter a city, town or zip/postal code: Toronto, ON>", screen);

            // Places come only from the config's countries; blank text searches nothing.
            phone.Type("Enter a city, town or zip/postal code", "Lond");
            screen = phone.WaitFor("Use Current Location");
            Assert.DoesNotContain("London", screen);
            phone.Type("Enter a city, town or zip/postal code", "Vic");
            phone.WaitFor("- Victoria | British Columbia");
            phone.Type("Enter a city, town or zip/postal code", "");
            // Clearing the text keeps the last suggestions instead of emptying the list.
            Assert.Contains("- Victoria | British Columbia", phone.Screen);

            // A search that fails leaves an empty list and says nothing.
            phone.Back();
            phone.Tap("Search for Venues");
            phone.WaitFor("- Distillery Hall");
            // The backend is stopped so the name search below fails.
            await phone.Backend.StopAsync();
            phone.Type("Search by name (optional)", "hall");
            phone.WaitFor("<Search by name (optional): hall>");
            // Nothing new appears after the failed search, so the wait cannot watch for a change.
            // A fixed delay gives the empty result time to land before checking for absence.
            await Task.Delay(1000);
            screen = phone.Screen;
            Assert.DoesNotContain("Distillery Hall", screen);
            Assert.DoesNotContain("alert:", screen);
        }

        [Fact]
        public async Task BusinessDetail_LinksAndSaveAsMyType()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");
            OpenVendors(phone);
            phone.Tap("By Type");
            phone.Tap("Photographer Details");
            phone.WaitFor("Search for Photographers");
            phone.Tap("Search for Photographers");
            phone.WaitFor("- Rose City Photo");

            phone.Tap("Rose City Photo");
            var screen = phone.WaitFor("[Save as My Photographer]");
            Assert.Contains("# Rose City Photo", screen);
            Assert.Contains("(503) 555-0101", screen);
            Assert.Contains("Website\nrosecityphoto.test\n", screen);
            Assert.Contains("1200 SW Morrison St, Portland, OR 97205, US", screen);
            Assert.Contains("web: <p>Documentary wedding photography in Portland and along the coast.</p>", screen);
            Assert.Contains("[facebook_icon.png]", screen);
            Assert.Contains("[Send a Message]", screen);
            screen = phone.Tap("rosecityphoto.test");
            Assert.Contains("handed to another app: VIEW https://www.vendorredirects.example/app/redirect/?u=http%3A%2F%2Frosecityphoto.test&t=Photographer&d=", screen);
            // Links from a business page also carry bl, unlike a saved vendor's link.
            Assert.Contains("&bl=B1001", screen);
            Assert.Contains("handed to another app: VIEW http://facebook.test/rosecityphoto", phone.Tap("facebook_icon.png"));

            // Saved as the wedding's photographer: back past the search page.
            phone.Tap("Save as My Photographer");
            screen = phone.WaitFor("Photographer Information\nRose City Photo");
            // Once saved, the vendor shows the business's address split as "street / city, state
            // zip", and its website with the scheme.
            Assert.Contains("Rose City Photo\n[(503) 555-0101]\n1200 SW Morrison St / Portland, OR 97205\n[http://rosecityphoto.test]\n", screen);

            // Another business for a vendor that has one asks first; no profile, no message; reviews open outside.
            phone.Tap("Search for Photographers");
            phone.WaitFor("- Bridgetown Studios");
            phone.Tap("Bridgetown Studios");
            screen = phone.WaitFor("[Save as My Photographer]");
            Assert.DoesNotContain("Send a Message", screen);
            Assert.Contains("23 Reviews on", screen);
            Assert.Contains("handed to another app: VIEW http://reviews.test/biz/bridgetown-studios-portland", phone.Tap("23 Reviews on"));
            phone.Tap("Save as My Photographer");
            // A vendor of this type already has a business, so replacing it asks first. Cancel
            // leaves the business page open.
            phone.WaitFor("alert: Please Confirm\n  Are you sure you want to update your photographer?\n  [Cancel] [OK]");
            phone.Answer("Cancel");
            Assert.Contains("# Bridgetown Studios", phone.Screen);
            phone.Tap("Save as My Photographer");
            phone.WaitFor("Are you sure you want to update your photographer?");
            phone.Answer("OK");
            screen = phone.WaitFor("Photographer Information");
            Assert.Contains("Bridgetown Studios\n[(503) 555-0102]\n", screen);
            phone.Back();
            phone.Tap("By Name");
            screen = phone.WaitFor("- Bridgetown Studios");
            // The vendor is updated in place, so the earlier business is gone from By Name.
            Assert.DoesNotContain("Rose City Photo", screen);
        }

        [Fact]
        public async Task ContactBusiness_FirstMessageThenTheChat()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");
            OpenVendors(phone);
            phone.Tap("Florists");
            phone.WaitFor("- Pearl District Flowers");
            phone.Tap("Pearl District Flowers");
            phone.WaitFor("[Send a Message]");

            phone.Tap("Send a Message");
            // The message is prefilled, and the names come from the signed-up account.
            var screen = phone.WaitFor("<Message: Hi, I found you on ValviRa. I would like more information on your business and prices.>");
            Assert.Contains("<First name: Ann>\n<Last name: Lee>\n", screen);
            phone.Type("Number of guests", "120");
            phone.Tap("Send");
            screen = phone.WaitFor("# Message Sent");
            // Done returns to the search, not to the contact form or business page.
            Assert.Contains("Thank you! /  / We will review your message. Pearl District Flowers will receive it shortly.", screen);
            // Single requires exactly one inquiry mail; a duplicate send would fail here.
            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "inquiry");
            Assert.Equal("orders@pearlflowers.test", mail.To);
            Assert.Contains("Hi, I found you on ValviRa. I would like more information on your business and prices.", mail.Body);

            // Done goes back past the contact pages to the search.
            phone.Tap("Done");
            screen = phone.WaitFor("# Florists");
            Assert.Contains("- Pearl District Flowers", screen);

            // The message is the conversation's first chat item: the next contact opens the chat.
            phone.Tap("Pearl District Flowers");
            phone.WaitFor("[Send a Message]");
            phone.Tap("Send a Message");
            screen = phone.WaitFor("Hi, I found you on ValviRa.");
            // The chat opens in place of the form, so there is no message field.
            Assert.DoesNotContain("<Message:", screen);

            // The changed guest count was saved to the wedding.
            phone.Back();
            phone.Back();
            phone.Back();
            phone.Tap("hamburger_icon.png");
            phone.Tap("Wedding Profile");
            phone.WaitFor("<Number of guests: 120>");
        }

        [Fact]
        public async Task ContactBusiness_OfflineAndFailedSends()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");
            OpenVendors(phone);
            phone.Tap("Florists");
            phone.WaitFor("- Pearl District Flowers");
            phone.Tap("Pearl District Flowers");
            phone.WaitFor("[Send a Message]");
            phone.Tap("Send a Message");
            phone.WaitFor("<Message: Hi, I found you on ValviRa.");

            phone.Offline = true;
            // Offline, Send alerts and nothing is sent; the form stays open for a retry.
            var screen = phone.Tap("Send");
            Assert.Contains("alert: Network Required\n  Please connect to the Internet to continue.", screen);
            phone.Answer("OK");
            phone.Offline = false;

            await phone.Backend.StopAsync();
            phone.Tap("Send");
            // With the backend stopped, Send fails with Oops instead of the sent page.
            screen = phone.WaitFor("alert: Oops\n  We couldn't contact the business. Please try again.");
            Assert.DoesNotContain("Message Sent", screen);
            // The failed send must leave no inquiry in the outbox, so the user's retry cannot
            // produce a second mail.
            Assert.DoesNotContain(phone.Backend.ReadOutbox(), m => m.Kind == "inquiry");
        }

        [Fact]
        public async Task SponsoredSuggestions_NoFillHidesTheCards()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            SetWeddingLocation(phone, "Portl", "Portland @ Oregon");

            // The home sponsor and suggestion units, then the vendor detail's suggestion: none fills.
            phone.Tap("Home");
            phone.WaitFor("Next Task to Do");
            OpenVendors(phone);
            phone.Tap("By Type");
            phone.Tap("Venue Details");
            var screen = phone.WaitFor("Book the venue");
            // The suggestion slot that never fills leaves nothing between the search button and
            // the next task.
            Assert.Contains("Find Venues\nSearch for Venues\nNext Task to Do\n", screen);
            phone.Tap("Book the venue");
            phone.WaitFor("Task Information");
            phone.Back();
            phone.WaitFor("Venue Information");
            // Screens holds every screen shown during the test. Not one of them may have a line
            // starting with "! ".
            Assert.DoesNotContain(phone.Screens, s => s.Contains("\n! "));
        }

        /// <summary>Logs out from More and logs in again as Ann; ends on Home.</summary>
        static void LogInAgain(Phone phone)
        {
            phone.Tap("hamburger_icon.png");
            phone.Tap("Log out");
            phone.LogIn("ann@example.org", "secret1");
            // Logging in shows "Let's Get Started!" first, which must be dismissed before Home
            // appears.
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
        }

        /// <summary>Opens the Vendors tab and waits for its list.</summary>
        static string OpenVendors(Phone phone)
        {
            phone.Tap("Vendors");
            // "Florist" matches both the "## Florist" heading in By Type and "Florists" in Search.
            // The wait therefore returns whichever segment was remembered last.
            return phone.WaitFor("Florist");
        }

        /// <summary>From the Vendors tab: "+", the type, the details, Done, and the standard-tasks choice.</summary>
        static string AddVendor(Phone phone, string type, string company, string phoneNumber = null, string website = null,
            string first = null, string last = null, bool withTasks = false)
        {
            phone.Tap("green_plus_button_toolbar.png");
            phone.WaitFor("- " + type + "\n");
            phone.Tap(type);
            phone.WaitFor($"Enter {type} Details");
            phone.Type("Company", company);
            // Optional fields are only typed when given. Company is always typed, so an empty
            // string still clears it.
            if (phoneNumber != null)
                phone.Type("Phone", phoneNumber);
            if (website != null)
                phone.Type("Website", website);
            if (first != null)
                phone.Type("First name", first);
            if (last != null)
                phone.Type("Last name", last);
            phone.Tap("Done");
            phone.WaitFor("Would you like to add the standard tasks for this business?");
            // Without withTasks, the vendor is saved without the standard tasks.
            phone.Answer(withTasks ? "Save vendor with tasks" : "Save vendor without tasks");
            return phone.WaitFor("# ValviRa > Vendors");
        }

        /// <summary>More → Wedding Profile → "Where is the wedding?" → the place → Done; back on the page it started from.</summary>
        static void SetWeddingLocation(Phone phone, string text, string row)
        {
            phone.Tap("hamburger_icon.png");
            phone.Tap("Wedding Profile");
            var screen = phone.WaitFor("<First name: Ann>");
            // The row shows the wedding's place, or nothing before one is chosen.
            var place = screen.Substring(screen.IndexOf("Where is the wedding?\n") + 22).Split('\n')[0];
            // Before a place is chosen, the row reads "[(Where is the wedding?)]" and is tapped by
            // its inner text. Otherwise the row text is tapped exactly as read.
            phone.Tap(place == "[(Where is the wedding?)]" ? "(Where is the wedding?)" : place);
            phone.Type("Enter a city, town or zip/postal code", text);
            // Place results read "name | region", so only the part of the row before " @ " is
            // waited on. For example, "Portland @ Oregon" waits for "Portland |". A row without "
            // @ ", such as "London", is used whole.
            phone.WaitFor(row.Split(" @ ")[0] + " |");
            phone.Tap(row);
            phone.WaitFor("<Currency");
            phone.Tap("Done");
            phone.WaitFor("[Log out]");
            // Closing More returns to the page the helper started from.
            phone.Tap("cancel_button.png");
        }
    }
}

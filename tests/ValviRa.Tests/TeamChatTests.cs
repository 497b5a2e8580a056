using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>Chat, the planning team and invitations.</summary>
    public class TeamChatTests
    {
        /// <summary>Ann signs up on the first phone and opens the verification link of her mail; she then logs in on
        /// a second phone, whose app learns that her email is verified. Gives the second phone, on Home.</summary>
        static async Task<Phone> SignUpVerifiedAsync(Phone first)
        {
            first.SignUp();
            await VerifyAsync(first);
            // The code is read from Ann's outbox but typed on other phones, so phones from
            // StartAnother share one backend.
            var ann = first.StartAnother();
            ann.LogIn("ann@example.org", "secret1");
            CloseWelcome(ann);
            return ann;
        }

        /// <summary>Opens the link of the verification mail, as Ann does in her mail program.</summary>
        static async Task VerifyAsync(Phone phone)
        {
            // Single fails the test if Ann has no verify mail or more than one, so run this once
            // per sign-up.
            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "verify" && m.To == "ann@example.org");
            using (var http = new HttpClient())
            {
                (await http.GetAsync(Regex.Match(mail.Body, @"http\S+/account/verify\?code=\S+").Value)).EnsureSuccessStatusCode();
            }
        }

        /// <summary>Taps the menu icon on Home; ends on More.</summary>
        static void More(Phone phone)
        {
            phone.Tap("hamburger_icon");
            phone.WaitFor("# More");
        }

        static void LogOut(Phone phone)
        {
            More(phone);
            phone.Tap("Log out");
            // Join a Wedding belongs to the logged-out page, so waiting for it confirms the
            // logout.
            phone.WaitFor("Join a Wedding");
        }

        static void CloseWelcome(Phone phone)
        {
            // The welcome follows a round trip to the server, so it gets a wait of 30.
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
        }

        /// <summary>From Home: More, Invite Others to Plan, the form, Send Invitation; ends on More. Gives the code
        /// of the invitation mail.</summary>
        static string Invite(Phone phone, string first, string email, string role = "Best man")
        {
            More(phone);
            phone.Tap("Invite Others to Plan");
            FillInvitation(phone, first, email, role);
            phone.Tap("Send Invitation");
            // The mail is read only after the toast confirms the send; reading earlier could find
            // no invitation.
            phone.WaitFor("toast: ValviRa: Invitation sent.");
            return Code(phone, email);
        }

        static void FillInvitation(Phone phone, string first, string email, string role)
        {
            phone.WaitFor("Tell us about who's going to help you plan:");
            phone.Type("First name", first);
            // The last name is always "Day", which is why members appear as "Cat Day".
            phone.Type("Last name", "Day");
            phone.Type("Email", email);
            phone.Tap("Role");
            // Waits for the role list to load before tapping the entry.
            phone.WaitFor(role);
            phone.Tap(role);
            phone.Tap("Done");
            // The bracketed role shows that the form's field now holds the chosen role.
            phone.WaitFor("[" + role + "]");
        }

        /// <summary>The code of the last invitation mailed to the address.</summary>
        static string Code(Phone phone, string email) =>
            Regex.Match(phone.Backend.ReadOutbox().Last(m => m.Kind == "invitation" && m.To == email).Body, @"Invitation code: (\w+)").Groups[1].Value;

        /// <summary>On the logged-out page: Join a Wedding, the code, a new password; ends on Home.</summary>
        static void JoinByCode(Phone phone, string code, string password = "catpass")
        {
            phone.WaitFor("Join a Wedding");
            phone.Tap("Join a Wedding");
            phone.Type("Wedding code", code);
            // This prompt appears for an address without an account; an existing account is asked
            // to log in instead.
            phone.WaitFor("Please create an account by choosing a password.");
            phone.Type("Password", password);
            CloseWelcome(phone);
        }

        /// <summary>Ann invites Cat (best man), who joins on a phone of her own; both end on Home.</summary>
        static Phone JoinTeam(Phone ann)
        {
            var code = Invite(ann, "Cat", "cat@example.org");
            // Closes More so that Ann, like Cat, ends on Home.
            ann.Tap("cancel_button.png");
            var cat = ann.StartAnother();
            JoinByCode(cat, code);
            return cat;
        }

        /// <summary>From Home: More, Messages, Send a Message, the person, Next; ends on the conversation.</summary>
        static void OpenChatWith(Phone phone, string name)
        {
            More(phone);
            phone.Tap("Messages");
            phone.WaitFor("[Send a Message]");
            phone.Tap("Send a Message");
            // Waiting for the person's entry makes sure the member list has loaded before the tap.
            phone.WaitFor("- " + name);
            phone.Tap(name);
            phone.Tap("Next");
            // The empty message field marks the open conversation.
            phone.WaitFor("<New Message>");
        }

        [Fact]
        public async Task ConversationList_ShowsTheTeamsConversations()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);

            More(ann);
            ann.Tap("Messages");
            // Before anyone writes, the list is empty.
            var screen = ann.WaitFor("No Messages Yet");
            Assert.Contains("[Send a Message]", screen);
            // Back leaves Messages and the cancel button closes More, so Ann is on Home, where the
            // unread icon shows.
            ann.Back();
            ann.Tap("cancel_button.png");

            OpenChatWith(cat, "Ann");
            cat.Type("New Message", "Hello Ann");
            cat.Tap("Send");

            // Cat's message reaches Ann through the server; the menu icon switches to its unread
            // form, with 20 allowed for it to arrive.
            ann.WaitFor("[hamburger_icon_unread.png]", 20);
            More(ann);
            ann.Tap("Messages");
            // A conversation entry reads "- sender | last message".
            screen = ann.WaitFor("- Cat | Hello Ann");
            Assert.DoesNotContain("No Messages Yet", screen);
        }

        [Fact]
        public async Task StartTeamConversation_ReusesTheOneWithTheSameMembers()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);

            More(ann);
            ann.Tap("Messages");
            ann.WaitFor("[Send a Message]");
            ann.Tap("Send a Message");
            var screen = ann.WaitFor("- Cat");
            // The picker leaves out the user herself.
            Assert.DoesNotContain("- Ann", screen);
            // Next with nobody chosen stays on New Message.
            Assert.Contains("# New Message", ann.Tap("Next"));

            ann.Tap("Cat");
            ann.Tap("Next");
            ann.WaitFor("# Cat");
            ann.Type("New Message", "Shall we meet?");
            ann.Tap("Send");
            // Back returns to the conversation list, which now holds the conversation with Cat.
            Assert.Contains("- Cat | Shall we meet?", ann.Back());

            ann.Tap("Send a Message");
            ann.WaitFor("- Cat");
            ann.Tap("Cat");
            ann.Tap("Next");
            Assert.Contains("- Shall we meet?", ann.WaitFor("# Cat"));
            ann.Back();
            // Exactly one entry for Cat proves the second Send a Message reopened the existing
            // conversation instead of making another.
            Assert.Single(ann.Screen.Split('\n'), l => l.StartsWith("- Cat |"));
        }

        [Fact]
        public async Task Chat_TheOtherSidesMessageArrivesLive()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);

            OpenChatWith(ann, "Cat");
            ann.Type("New Message", "Hello Cat");
            // The sender's own message shows as soon as Send is tapped.
            Assert.Contains("- Hello Cat", ann.Tap("Send"));

            cat.WaitFor("[hamburger_icon_unread.png]", 20);
            More(cat);
            cat.Tap("Messages");
            cat.WaitFor("- Ann | Hello Cat");
            cat.Tap("Ann");
            cat.WaitFor("- Hello Cat");
            cat.Type("New Message", "Hi Ann, how can I help?");
            cat.Tap("Send");

            // Ann is still inside the conversation; Cat's reply must appear there without
            // reopening it.
            var screen = ann.WaitFor("- Hi Ann, how can I help?", 20);
            Assert.Contains("# Cat", screen);

            // Two Backs leave the conversation and the list, and cancel closes More; once read,
            // the icon drops its unread form.
            cat.Back();
            cat.Back();
            cat.Tap("cancel_button.png");
            cat.WaitFor("[hamburger_icon.png]");
        }

        [Fact]
        public async Task SendUsAMessage_WritesToTheValviRaConversation()
        {
            await using var phone = await Phone.StartAsync();
            // Sign-up alone is enough here; no verified email is needed.
            phone.SignUp();

            More(phone);
            phone.Tap("Send Us a Message");
            phone.WaitFor("<New Message>");
            phone.Type("New Message", "How do I add a guest?");
            Assert.Contains("- How do I add a guest?", phone.Tap("Send"));
            // Back returns to More, where Messages is tapped.
            phone.Back();

            phone.Tap("Messages");
            var screen = phone.WaitFor("- ValviRa | How do I add a guest?");
            // This list offers no Send a Message button.
            Assert.DoesNotContain("Send a Message", screen);
        }

        [Fact]
        public async Task PlanningTeam_ShowsInvitationsTheCoupleAndTheTeam()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            // Invite ends on More, so Planning Team is tapped directly.
            var code = Invite(ann, "Cat", "cat@example.org");

            ann.Tap("Planning Team");
            var screen = ann.WaitFor("## The Couple");
            Assert.Contains("## Pending Invitations", screen);
            // A pending invitation is listed by first name only; the full name and role appear
            // once Cat joins.
            Assert.Contains("- Cat | ", screen);
            Assert.Contains("- Ann Lee | Project Owner", screen);
            Assert.Contains("[Invite Others to Plan]", screen);

            await using var cat = ann.StartAnother();
            JoinByCode(cat, code);

            // Ann's open Planning Team screen updates by itself when Cat joins.
            ann.WaitFor("- Cat Day | Best man", 20);
            ann.Back();
            ann.Tap("Planning Team");
            screen = ann.WaitFor("- Cat Day | Best man");
            Assert.Contains("## Planning Team", screen);
            // With its only invitation accepted, the pending section goes away.
            Assert.DoesNotContain("Pending Invitations", screen);
            ann.Tap("Cat Day");
            screen = ann.WaitFor("[Remove from Team]");
            Assert.Contains("Cat Day", screen);
            Assert.Contains("[Make Cat the Project Owner]", screen);
        }

        [Fact]
        public async Task Invite_MailsTheInvitationWithItsCode()
        {
            await using var first = await Phone.StartAsync();
            await using var phone = await SignUpVerifiedAsync(first);

            More(phone);
            phone.Tap("Invite Others to Plan");
            // A new wedding starts with one invitation available.
            Assert.Contains("1 invite available.", phone.WaitFor("Tell us about who's going to help you plan:"));
            FillInvitation(phone, "Cat", "cat@example.org", "Best man");
            phone.Tap("Send Invitation");
            var screen = phone.WaitFor("toast: ValviRa: Invitation sent.");
            Assert.Contains("# More", screen);
            // More counts the sent invitation as pending.
            Assert.Contains("1 pending invite", screen);

            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "invitation");
            Assert.Equal("cat@example.org", mail.To);
            // The mail carries both a link and a code for joining.
            Assert.Matches(@"acceptInvitation\?code=\w+", mail.Body);
            Assert.Matches(@"Invitation code: \w+", mail.Body);
        }

        [Fact]
        public async Task Invite_ChecksTheConnectionTheVerifiedEmailTheFieldsAndTheServersReply()
        {
            await using var phone = await Phone.StartAsync();
            phone.SignUp();
            More(phone);
            phone.Tap("Invite Others to Plan");
            phone.WaitFor("Tell us about who's going to help you plan:");

            // Offline, the network check already runs on tapping Role, before anything is sent.
            phone.Offline = true;
            var screen = phone.Tap("Role");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to continue.", screen);
            phone.Answer("OK");
            Assert.Contains("alert: Network Required", phone.Tap("Send Invitation"));
            phone.Answer("OK");
            phone.Offline = false;

            // This phone only signed up, so its account's email is unverified and sending is
            // refused.
            screen = phone.Tap("Send Invitation");
            Assert.Contains("alert: Please Finish Your Account Setup", screen);
            Assert.Contains("You cannot invite others until your email is verified.", screen);
            phone.Answer("OK");
            // Back and cancel return to Home before the email is verified.
            phone.Back();
            phone.Tap("cancel_button.png");

            await VerifyAsync(phone);
            // A fresh phone logs in, since the first phone's app does not learn of the
            // verification.
            await using var ann = phone.StartAnother();
            ann.LogIn("ann@example.org", "secret1");
            CloseWelcome(ann);
            More(ann);
            ann.Tap("Invite Others to Plan");
            ann.WaitFor("Tell us about who's going to help you plan:");
            // Last name and role stay empty.
            ann.Type("First name", "Ann");
            ann.Type("Email", "ann@example.org");
            screen = ann.Tap("Send Invitation");
            Assert.Contains("alert: Missing Information", screen);
            Assert.Contains("Please fill in first name, last name, email and role.", screen);
            ann.Answer("OK");

            // Ann invites her own address; the server refuses, and its message is shown.
            FillInvitation(ann, "Ann", "ann@example.org", "Best man");
            ann.Tap("Send Invitation");
            screen = ann.WaitFor("alert: Unable to Send Invitation");
            Assert.Contains("Failed to send", screen);
            ann.Answer("OK");
            // The form stays open and no invitation mail leaves.
            Assert.Contains("[Send Invitation]", ann.Screen);
            Assert.DoesNotContain(ann.Backend.ReadOutbox(), m => m.Kind == "invitation");
        }

        [Fact]
        public async Task NoInvitationsLeft_OffersAPurchaseThatStaysUnpaid()
        {
            await using var first = await Phone.StartAsync();
            await using var phone = await SignUpVerifiedAsync(first);
            // Uses up the one available invitation.
            Invite(phone, "Cat", "cat@example.org");

            // With no invitation left, this entry opens the purchase screen instead of the form.
            phone.Tap("Invite Others to Plan");
            var screen = phone.WaitFor("One time charge");
            Assert.Contains("Please purchase additional invites to add more people.", screen);
            Assert.Contains("Pending Invite for Cat", screen);
            Assert.DoesNotContain("Tell us about who's going to help you plan:", screen);
            Assert.DoesNotContain("Send Invitation", screen);

            // The purchase does not complete here, so the screen and the single invitation mail
            // stay as they were.
            phone.Tap("Premium + 1 invitation");
            screen = phone.WaitFor("One time charge");
            Assert.DoesNotContain("Thank you!", screen);
            Assert.Contains("Please purchase additional invites to add more people.", screen);
            Assert.Single(phone.Backend.ReadOutbox(), m => m.Kind == "invitation");
        }

        [Fact]
        public async Task Roles_ComeFromTheRoleTableWithTheCouplesNames()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);

            More(ann);
            ann.Tap("Invite Others to Plan");
            ann.WaitFor("[Role]");
            ann.Tap("Role");
            var screen = ann.WaitFor("- Other wedding professional");
            // Adding a newline to both sides makes each role match only at a line end: "- Ann"
            // matches a line ending right after "Ann", including the last line.
            foreach (var role in new[] { "- Ann", "- Bob", "- Parent of Ann", "- Family of Bob", "- Best man", "- Maid of honor" })
                Assert.Contains(role + "\n", screen + "\n");
            // Florist lies under Other wedding professional, not in the first list.
            Assert.DoesNotContain("Florist", screen);
            // No %name placeholder of the role table may show unreplaced.
            Assert.DoesNotContain("%name", screen);

            ann.Tap("Other wedding professional");
            screen = ann.WaitFor("- Florist");
            Assert.Contains("- Caterer", screen);
            ann.Tap("Florist");
            ann.Tap("Done");
            Assert.Contains("[Florist]", ann.WaitFor("Tell us about who's going to help you plan:"));
            ann.Type("First name", "Cat");
            ann.Type("Last name", "Day");
            ann.Type("Email", "cat@example.org");
            ann.Tap("Send Invitation");
            ann.WaitFor("toast: ValviRa: Invitation sent.");

            await using var cat = ann.StartAnother();
            JoinByCode(cat, Code(ann, "cat@example.org"));
            ann.Tap("Planning Team");
            // The member keeps the chosen sub-role, not its group.
            ann.WaitFor("- Cat Day | Florist", 20);
        }

        [Fact]
        public async Task PendingInvitation_ResendThenRevoke()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            var code = Invite(ann, "Cat", "cat@example.org");
            ann.Tap("Planning Team");
            ann.WaitFor("## Pending Invitations");
            ann.Tap("Cat");
            var screen = ann.WaitFor("Best man");
            Assert.Contains("# Invitation Status", screen);
            Assert.Contains("Cat Day", screen);
            // Without a Singleline option "." does not cross line breaks, so the sentence, the
            // date and "Cat has not joined yet." must share one line.
            Assert.Matches(@"You sent the invitation to Cat at cat@example.org on .+Cat has not joined yet\.", screen);

            ann.Tap("Resend Invitation");
            // Resend first asks in an action sheet.
            Assert.Contains("action sheet: Are you sure you want to resend the invitation?", ann.Screen);
            Assert.Contains("toast: ValviRa: Invitation Sent", ann.Answer("OK"));
            var mails = ann.Backend.ReadOutbox().Where(m => m.Kind == "invitation").ToList();
            // Resending mails the same code again, so Code, which reads the last mail, still gives
            // it.
            Assert.Equal(2, mails.Count);
            Assert.Equal(code, Code(ann, "cat@example.org"));

            ann.Tap("Revoke Invitation");
            Assert.Contains("action sheet: Are you sure you want to revoke (delete) this invitation?", ann.Screen);
            ann.Answer("OK");
            screen = ann.WaitFor("toast: ValviRa: Invitation Revoked");
            Assert.Contains("# Planning Team", screen);
            // Revoking the only invitation removes the pending section.
            Assert.DoesNotContain("Pending Invitations", ann.WaitFor("## The Couple"));

            ann.Tap("Invite Others to Plan");
            // The revoked invitation counts as available again.
            Assert.Contains("1 invite available.", ann.WaitFor("Tell us about who's going to help you plan:"));
            await using var cat = ann.StartAnother();
            cat.WaitFor("Join a Wedding");
            cat.Tap("Join a Wedding");
            // The revoked code is no longer found.
            Assert.Contains("This invitation does not exist.", cat.Type("Wedding code", code));
        }

        [Fact]
        public async Task ManageMember_ChangeTheRoleThenRemove()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);

            More(ann);
            ann.Tap("Planning Team");
            ann.WaitFor("- Cat Day | Best man");
            ann.Tap("Cat Day");
            ann.WaitFor("[Remove from Team]");
            // Tapping the current role opens the role list.
            ann.Tap("Best man");
            ann.WaitFor("- Maid of honor");
            ann.Tap("Maid of honor");
            ann.Tap("Done");
            // Done returns to the member's account screen.
            ann.WaitFor("# Account");
            ann.Back();
            ann.WaitFor("- Cat Day | Maid of honor");
            More(cat);
            cat.Tap("Planning Team");
            // Cat's own phone shows the new role once it arrives through the server.
            cat.WaitFor("- Cat Day | Maid of honor", 20);

            ann.Tap("Cat Day");
            ann.WaitFor("[Remove from Team]");
            ann.Tap("Remove from Team");
            var screen = ann.Screen;
            Assert.Contains("alert: Please Confirm", screen);
            Assert.Contains("Are you sure you want to remove Cat from the team?", screen);
            // The confirming button carries the member's first name.
            ann.Answer("Remove Cat");
            screen = ann.WaitFor("# Planning Team");
            Assert.DoesNotContain("Cat Day", ann.WaitFor("## The Couple"));
        }

        [Fact]
        public async Task MakeOwner_ThenTheFormerOwnerLeaves()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);

            More(ann);
            ann.Tap("Planning Team");
            ann.WaitFor("- Cat Day | Best man");
            ann.Tap("Cat Day");
            ann.WaitFor("[Make Cat the Project Owner]");
            ann.Tap("Make Cat the Project Owner");
            Assert.Contains("action sheet: Are you sure you want to make Cat the owner?", ann.Screen);
            ann.Answer("OK");
            // The owner mark moves to Cat and is appended to her role.
            var screen = ann.WaitFor("- Cat Day | Best man + Project Owner");
            // The newline proves nothing follows Ann's name, so she has lost the owner mark.
            Assert.Contains("- Ann Lee\n", screen);

            ann.Tap("Cat Day");
            screen = ann.WaitFor("Cat Day");
            // As a former owner, Ann gets neither the remove button nor the transfer button.
            Assert.DoesNotContain("Remove from Team", screen);
            Assert.DoesNotContain("Project Owner]", screen);
            ann.Back();
            ann.Back();
            ann.Tap("Your Account");
            ann.WaitFor("[Leave this Wedding]");
            ann.Tap("Leave this Wedding");
            Assert.Contains("action sheet: Are you sure you want to leave this wedding project?", ann.Screen);
            // Dismissed without a choice, the question can be asked again.
            ann.Back();
            ann.Tap("Leave this Wedding");
            Assert.Contains("action sheet: Are you sure you want to leave this wedding project?", ann.Screen);
            ann.Answer("Leave Wedding Project");
            // Leaving sends Ann to the logged-out page.
            ann.WaitFor("Join a Wedding");

            More(cat);
            cat.Tap("Planning Team");
            screen = cat.WaitFor("- Cat Day | Best man + Project Owner");
            // Cat's list no longer holds Ann.
            Assert.DoesNotContain("Ann Lee", cat.WaitFor("## Planning Team"));
        }

        [Fact]
        public async Task JoinByCode_OpensTheInvitation()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            var code = Invite(ann, "Cat", "cat@example.org");

            await using var cat = ann.StartAnother();
            cat.WaitFor("Join a Wedding");
            var screen = cat.Tap("Join a Wedding");
            Assert.Contains("Please enter your wedding code:", screen);
            Assert.Contains("The wedding code is located in your invitation email.", screen);
            cat.Type("Wedding code", code);
            screen = cat.WaitFor("We found your wedding code to join the wedding planning.");
            Assert.Contains("Please create an account by choosing a password.", screen);
            // The invited address is shown for the new account.
            Assert.Contains("cat@example.org", screen);
            Assert.Contains("[Join the Wedding]", screen);
            // A new account has no password to forget.
            Assert.DoesNotContain("Forgot your password?", screen);
        }

        [Fact]
        public async Task JoinByCode_RefusesUnknownAndAcceptedCodes()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var cat = JoinTeam(ann);
            // The code stays readable from the outbox after Cat has accepted it.
            var code = Code(ann, "cat@example.org");
            // Join a Wedding needs the logged-out page.
            LogOut(ann);

            ann.Offline = true;
            // The network check runs on tapping Join a Wedding, before the code is asked for.
            var screen = ann.Tap("Join a Wedding");
            Assert.Contains("alert: Network Required", screen);
            Assert.Contains("Please connect to the Internet to join a wedding.", screen);
            ann.Answer("OK");
            ann.Offline = false;

            ann.Tap("Join a Wedding");
            // Typing the code alone starts the lookup.
            screen = ann.Type("Wedding code", "NOPE1234");
            Assert.Contains("alert: Oops", screen);
            Assert.Contains("This invitation does not exist. Please check your wedding code and try again.", screen);
            ann.Answer("OK");

            // An accepted code is refused and points to logging in instead.
            screen = ann.Type("Wedding code", code);
            Assert.Contains("alert: This invitation has already been accepted.", screen);
            Assert.Contains("Please log in to continue.", screen);
            ann.Answer("OK");
            // After the alert, the code entry stays open.
            Assert.Contains("Please enter your wedding code:", ann.Screen);
        }

        [Fact]
        public async Task AcceptInvitation_ANewAccountJoinsTheWedding()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            var code = Invite(ann, "Cat", "cat@example.org");

            await using var cat = ann.StartAnother();
            JoinByCode(cat, code);
            var screen = cat.Screen;
            // Home shows the countdown once Cat has joined.
            Assert.Contains("until the wedding!", screen);
            More(cat);
            // The new account takes the invitation's address.
            Assert.Contains("You signed up as cat@example.org.", cat.Screen);
            cat.Tap("Planning Team");
            screen = cat.WaitFor("- Cat Day | Best man");
            Assert.Contains("- Ann Lee | Project Owner", screen);
        }

        [Fact]
        public async Task AcceptInvitation_AnExistingAccountIsAskedItsPasswordAndServerRefusalsShow()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var catFirst = ann.StartAnother();
            // Cat's account exists before the invitation, so joining asks for its password.
            catFirst.SignUp("cat@example.org", "catpass", "Cat", "Day");
            Invite(ann, "Cat", "cat@example.org");
            await using var cat = ann.StartAnother();

            cat.WaitFor("Join a Wedding");
            cat.Tap("Join a Wedding");
            cat.Type("Wedding code", Code(ann, "cat@example.org"));
            var screen = cat.WaitFor("Please log in to your account to continue.");
            Assert.Contains("cat@example.org", screen);
            Assert.Contains("<Password>", screen);
            Assert.Contains("You can switch between weddings from the More tab.", screen);
            Assert.Contains("[Forgot your password?]", screen);

            cat.Type("Password", "wrong");
            screen = cat.WaitFor("alert: Oops");
            Assert.Contains("The password is not correct.", screen);
            cat.Answer("OK");

            // The expiry is set between the two attempts, so only the second, correct password
            // meets it.
            ann.Backend.MarkAccountExpired("cat@example.org");
            cat.Type("Password", "catpass");
            screen = cat.WaitFor("alert: Oops");
            Assert.Contains("Your account has expired.", screen);
            cat.Answer("OK");
            // Refusals leave the login prompt open.
            Assert.Contains("Please log in to your account to continue.", cat.Screen);
        }

        [Fact]
        public async Task AcceptInvitation_TheSignedInInviteeJoinsByTheLinkWithoutAPassword()
        {
            await using var first = await Phone.StartAsync();
            await using var ann = await SignUpVerifiedAsync(first);
            await using var catFirst = ann.StartAnother();
            catFirst.SignUp("cat@example.org", "catpass", "Cat", "Day");
            Invite(ann, "Cat", "cat@example.org");
            await using var cat = ann.StartAnother();
            cat.LogIn("cat@example.org", "catpass");
            CloseWelcome(cat);

            // Opens the first https link of the invitation, as from a mail program.
            cat.Link(Regex.Match(ann.Backend.ReadOutbox().Last(m => m.Kind == "invitation").Body, @"https://\S+").Value);
            var screen = cat.WaitFor("We found your wedding code to join the wedding planning.");
            Assert.DoesNotContain("Please log in to your account to continue.", screen);
            Assert.DoesNotContain("<Password>", screen);
            // Signed in, Cat gets no password prompt and sees no address.
            Assert.DoesNotContain("cat@example.org", screen);
            cat.Tap("Join the Wedding");
            // Joining needs a round trip to the server, so the wait is 30.
            screen = cat.WaitFor("# Select Wedding", 30);
            // Two entries share the same couple names, so the tap names the second one with "#2".
            Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("- Ann & Bob |")));
            cat.Tap("Ann & Bob#2");
            cat.Tap("Done");
            CloseWelcome(cat);
            More(cat);
            cat.Tap("Planning Team");
            Assert.Contains("- Ann Lee | Project Owner", cat.WaitFor("- Cat Day | Best man"));
        }
    }
}

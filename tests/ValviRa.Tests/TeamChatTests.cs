using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ValviRa.Tests
{
    /// <summary>Chat (H1-H4), the planning team and invitations (I1-I7).</summary>
    public class TeamChatTests
    {
        /// <summary>Ann signs up, opens the verification link of her mail and logs in again, so the app knows her
        /// email is verified; ends on Home.</summary>
        static async Task SignUpVerifiedAsync(Phone phone)
        {
            phone.SignUp();
            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "verify");
            using (var http = new HttpClient())
            {
                (await http.GetAsync(Regex.Match(mail.Body, @"http\S+/account/verify\?code=\S+").Value)).EnsureSuccessStatusCode();
            }
            LogOut(phone);
            phone.LogIn("ann@example.org", "secret1");
            CloseWelcome(phone);
        }

        static void LogOut(Phone phone)
        {
            phone.Tap("hamburger_icon");
            phone.Tap("Log out");
            phone.WaitFor("Join a Wedding");
        }

        static void CloseWelcome(Phone phone)
        {
            phone.WaitFor("Let's Get Started!", 30);
            phone.Tap("OK");
            phone.WaitFor("*Home*");
        }

        /// <summary>From Home: More, Invite Others to Plan, the form, Send Invitation; ends on More. Gives the code
        /// of the invitation mail.</summary>
        static string Invite(Phone phone, string first, string email, string role = "Best man")
        {
            phone.Tap("hamburger_icon");
            phone.Tap("Invite Others to Plan");
            FillInvitation(phone, first, email, role);
            phone.Tap("Send Invitation");
            phone.WaitFor("toast: ValviRa: Invitation sent.");
            return Code(phone, email);
        }

        static void FillInvitation(Phone phone, string first, string email, string role)
        {
            phone.WaitFor("Tell us about who's going to help you plan:");
            phone.Type("First name", first);
            phone.Type("Last name", "Day");
            phone.Type("Email", email);
            phone.Tap("Role");
            phone.WaitFor(role);
            phone.Tap(role);
            phone.Tap("Done");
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
            phone.WaitFor("Please create an account by choosing a password.");
            phone.Type("Password", password);
            CloseWelcome(phone);
        }

        /// <summary>Ann's wedding with Cat (best man) on its team: Ann on the first phone, Cat on the second, both on
        /// Home.</summary>
        static async Task<Phone> StartTeamAsync(Phone ann)
        {
            await SignUpVerifiedAsync(ann);
            var code = Invite(ann, "Cat", "cat@example.org");
            ann.Tap("cancel_button.png");
            var cat = ann.StartAnother();
            JoinByCode(cat, code);
            return cat;
        }

        [Fact]
        public async Task I2_Invite_MailsTheInvitationWithItsCode()
        {
            await using var phone = await Phone.StartAsync();
            await SignUpVerifiedAsync(phone);

            phone.Tap("hamburger_icon");
            phone.Tap("Invite Others to Plan");
            Assert.Contains("1 invite available.", phone.WaitFor("Tell us about who's going to help you plan:"));
            FillInvitation(phone, "Cat", "cat@example.org", "Best man");
            phone.Tap("Send Invitation");
            var screen = phone.WaitFor("toast: ValviRa: Invitation sent.");
            Assert.Contains("# More", screen);
            Assert.Contains("1 pending invite", screen);

            var mail = phone.Backend.ReadOutbox().Single(m => m.Kind == "invitation");
            Assert.Equal("cat@example.org", mail.To);
            Assert.Matches(@"acceptInvitation\?code=\w+", mail.Body);
            Assert.Matches(@"Invitation code: \w+", mail.Body);
        }
    }
}

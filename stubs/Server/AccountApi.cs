// Stand-in for the backend's account APIs (login and session refresh, sign-up, invitations accepted, profile,
// avatar upload, password, account removal, email verification) and the pages its mails link to.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal partial class Backend
    {
        /// <summary>APIs the app calls before it has a session.</summary>
        static readonly string[] Anonymous =
        {
            "login", "createaccountandwedding", "accountresetpassword", "invitationinfo", "acceptinvitation", "businesssearch", "querygeoname"
        };

        Reply Api(Call call, string name)
        {
            Func<Call, Reply> handler = name switch
            {
                "login" => Login,
                "createaccountandwedding" => CreateAccountAndWedding,
                "createwedding" => CreateWeddingApi,
                "accountresetpassword" => AccountResetPassword,
                "acceptinvitation" => AcceptInvitation,
                "accountchangeinfo" => AccountChangeInfo,
                "accountchangepassword" => AccountChangePassword,
                "removeaccount" => RemoveAccount,
                "accountresendverify" => AccountResendVerify,
                "registerpushtoken" => RegisterPushToken,
                "dbversioncheck" => DbVersionCheck,
                "invitationinfo" => InvitationInfo,
                "sendinvitation" => SendInvitation,
                "updateweddingowner" => UpdateWeddingOwner,
                "addtaskstovendor" => AddTasksToVendor,
                "exportfiles" => ExportFiles,
                "sanitycheck" => SanityCheck,
                "businesssearch" => BusinessSearch,
                "contactbusiness" => ContactBusiness,
                "querygeoname" => QueryGeoName,
                "productinfo" => call => Reply.Ok(new JObject { ["products"] = Seed.Products["products"].DeepClone() }),
                "verifyreceipt" => call => Reply.Error(400, "The receipt could not be verified."),
                _ => null,
            };
            if (handler == null)
            {
                return Reply.Error(404, "There is no API " + name + ".");
            }
            var refused = Anonymous.Contains(name) ? null : call.NeedAccount();
            return refused ?? handler(call);
        }

        string Token(Call call) => call.Http.Request.Headers["X-ZUMO-AUTH"].FirstOrDefault();

        /// <summary>With credentials: a new session. Without: the start-up refresh of the session in X-ZUMO-AUTH.</summary>
        Reply Login(Call call)
        {
            var email = call.Arg("email");
            var password = call.Arg("password");
            if (email == null && password == null)
            {
                return call.NeedAccount() ?? Reply.Ok(LoginResult(call.Account, Token(call)));
            }
            var account = Store.AccountByEmail(email);
            if (account == null || !account.CheckPassword(password))
            {
                return Reply.Ok(Failure("The email or password is not correct."));
            }
            if (account.Expired)
            {
                return Reply.Error(402, "Your account has expired.");
            }
            return Reply.Ok(LoginResult(account, Store.NewSession(account)));
        }

        Reply CreateAccountAndWedding(Call call)
        {
            var email = call.Arg("email")?.Trim();
            var password = call.Arg("password");
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(call.Arg("firstName")) || string.IsNullOrWhiteSpace(call.Arg("lastName")))
            {
                return Reply.Ok(Failure("Please fill in your name, email and password."));
            }
            if (Store.AccountByEmail(email) != null)
            {
                return Reply.Ok(Failure("An account with this email already exists. Please log in."));
            }
            var account = new Account { Id = Store.NewId(), Email = email, FirstName = call.Arg("firstName"), LastName = call.Arg("lastName") };
            account.SetPassword(password);
            if (CreateWedding(call, account) == null)
            {
                return Reply.Ok(Failure("The wedding could not be created."));
            }
            Store.State.Accounts.Add(account);
            SendVerification(call, account);
            return Reply.Ok(LoginResult(account, Store.NewSession(account)));
        }

        Reply CreateWeddingApi(Call call)
        {
            if (CreateWedding(call, call.Account) == null)
            {
                return Reply.Error(400, "The wedding could not be created.");
            }
            var reply = (JObject)call.Body.DeepClone();
            reply["Status"] = "Wedding created";
            return Reply.Ok(reply);
        }

        Reply AccountResetPassword(Call call)
        {
            var account = Store.AccountByEmail(call.Arg("email"));
            if (account != null)
            {
                account.ResetCode = Store.NewCode(24);
                account.ResetExpires = DateTimeOffset.UtcNow.AddDays(1);
                Outbox.Send("reset", account.Email, "Reset your ValviRa password",
                    $"Hi {account.FirstName},\n\nTo choose a new password, open this link within a day:\n{call.BaseUrl}/account/reset?code={account.ResetCode}\n\nIf you did not ask for this, ignore this mail.");
            }
            return Reply.Ok(new JObject { ["success"] = true });
        }

        Reply AcceptInvitation(Call call)
        {
            var code = call.Arg("invitationCode") ?? "";
            var invitation = Store.State.InvitationCodes.TryGetValue(code, out var id) && Store.Rows(Store.InvitationTable).TryGetValue(id, out var row) && !Store.IsDeleted(row) ? row : null;
            var wedding = Store.Wedding(Store.Str(invitation, "WeddingId"));
            if (invitation == null || wedding == null)
            {
                return Reply.Ok(Failure("This invitation does not exist."));
            }
            if (Store.Str(invitation, "DateAccepted") != null)
            {
                return Reply.Ok(Failure("This invitation has already been accepted. Please log in."));
            }
            var account = Store.AccountByEmail(Store.Str(invitation, "EmailSentTo"));
            // The invitee's own session stands for the password (the app asks none of a signed-in invitee).
            if (account != null && call.Account?.Id != account.Id && !account.CheckPassword(call.Arg("password")))
            {
                return Reply.Ok(Failure("The password is not correct."));
            }
            if (account?.Expired == true)
            {
                return Reply.Error(402, "Your account has expired.");
            }
            if (account == null)
            {
                if (string.IsNullOrEmpty(call.Arg("password")))
                {
                    return Reply.Ok(Failure("Please choose a password."));
                }
                account = new Account
                {
                    Id = Store.NewId(),
                    Email = Store.Str(invitation, "EmailSentTo"),
                    FirstName = Store.Str(invitation, "FirstName"),
                    LastName = Store.Str(invitation, "LastName"),
                };
                account.SetPassword(call.Arg("password"));
                Store.State.Accounts.Add(account);
                SendVerification(call, account);
            }
            var weddingId = Store.Str(wedding, "id");
            if (Store.Member(account, weddingId) == null)
            {
                var person = Store.Insert("WeddingPerson", new JObject
                {
                    ["accountId"] = account.Id,
                    ["weddingId"] = weddingId,
                    ["weddingRole"] = invitation["WeddingRole"],
                    ["firstName"] = account.FirstName,
                    ["lastName"] = account.LastName,
                    ["avatarUrl"] = account.AvatarUrl,
                    ["isWeddingOwner"] = false,
                    ["canInvite"] = Store.Bool(invitation, "canInvite"),
                    ["canAccessPayments"] = Store.Bool(invitation, "canAccessPayments"),
                    ["notificationPrefs"] = 127,
                });
                call.Changed("WeddingPerson", person);
                AddActivity(call, weddingId, Store.Str(person, "id"), "insert", "WeddingPerson", Store.Str(person, "id"), newValue: account.FullName);
            }
            invitation["DateAccepted"] = Store.Stamp();
            invitation["Status"] = "Accepted";
            Store.Touch(invitation);
            call.Changed(Store.InvitationTable, invitation);
            return Reply.Ok(LoginResult(account, Store.NewSession(account)));
        }

        /// <summary>Three bodies: {newAvatar:true} asks for an upload URL, {avatarUrl, newAvatar:false} saves it, else the profile.</summary>
        Reply AccountChangeInfo(Call call)
        {
            var account = call.Account;
            if (call.Body.ContainsKey("newAvatar"))
            {
                if (call.Body.Value<bool?>("newAvatar") == true)
                {
                    var name = $"avatars/{account.Id}-{Store.NewId()}.jpg";
                    return Reply.Ok(new JObject
                    {
                        ["avatarUrl"] = $"{call.BaseUrl}/blobs/{name}",
                        ["avatarUploadUrl"] = $"{call.BaseUrl}/blobs/{name}?sig={Sign(name)}",
                    });
                }
                account.AvatarUrl = call.Arg("avatarUrl");
                CopyToPeople(call, account);
                return Reply.Ok(new JObject { ["success"] = true, ["avatarUrl"] = account.AvatarUrl, ["avatarUploadUrl"] = null });
            }
            var email = call.Arg("email")?.Trim();
            if (email != null && !string.Equals(email, account.Email, StringComparison.OrdinalIgnoreCase))
            {
                if (Store.AccountByEmail(email) != null)
                {
                    return Reply.Ok(Failure("Another account already uses this email address."));
                }
                account.Email = email;
                account.IsEmailVerified = false;
                SendVerification(call, account);
            }
            account.FirstName = call.Arg("firstName") ?? account.FirstName;
            account.LastName = call.Arg("lastName") ?? account.LastName;
            account.Phone = call.Arg("phone") ?? account.Phone;
            CopyToPeople(call, account);
            return Reply.Ok(LoginResult(account, Token(call)));
        }

        /// <summary>Copies the account's names and avatar to its WeddingPerson rows.</summary>
        void CopyToPeople(Call call, Account account)
        {
            foreach (var person in Store.Rows("WeddingPerson").Values.Where(p => !Store.IsDeleted(p) && Store.Str(p, "accountId") == account.Id).ToList())
            {
                var old = (JObject)person.DeepClone();
                person["firstName"] = account.FirstName;
                person["lastName"] = account.LastName;
                person["avatarUrl"] = account.AvatarUrl;
                if (!JToken.DeepEquals(old, person))
                {
                    Store.Touch(person);
                    call.Changed("WeddingPerson", person);
                }
            }
        }

        Reply AccountChangePassword(Call call)
        {
            if (!call.Account.CheckPassword(call.Arg("password")))
            {
                return Reply.Ok(Failure("Your current password is not correct."));
            }
            if (string.IsNullOrEmpty(call.Arg("newPassword")))
            {
                return Reply.Ok(Failure("Please enter a new password."));
            }
            call.Account.SetPassword(call.Arg("newPassword"));
            return Reply.Ok(new JObject { ["success"] = true });
        }

        Reply RemoveAccount(Call call)
        {
            var account = call.Account;
            if (!string.Equals(call.Arg("email")?.Trim(), account.Email, StringComparison.OrdinalIgnoreCase))
            {
                return Reply.Ok(new JObject { ["status"] = "The email does not match this account." });
            }
            foreach (var person in Store.Rows("WeddingPerson").Values.Where(p => !Store.IsDeleted(p) && Store.Str(p, "accountId") == account.Id).ToList())
            {
                Store.SoftDelete(person);
                call.Changed("WeddingPerson", person);
                AddActivity(call, Store.Str(person, "weddingId"), Store.Str(person, "id"), "leave", "WeddingPerson", Store.Str(person, "id"), oldValue: account.FullName);
            }
            foreach (var token in Store.State.Sessions.Where(s => s.Value == account.Id).Select(s => s.Key).ToList())
            {
                Store.State.Sessions.Remove(token);
            }
            Store.State.Accounts.Remove(account);
            return Reply.Ok(new JObject { ["status"] = "Success" });
        }

        Reply AccountResendVerify(Call call)
        {
            if (call.Account.IsEmailVerified)
            {
                return Reply.Ok(new JObject { ["Status"] = "Already verified" });
            }
            SendVerification(call, call.Account);
            return Reply.Ok(new JObject { ["Status"] = "Email sent" });
        }

        Reply RegisterPushToken(Call call)
        {
            call.Account.PushTokens[call.Arg("deviceId") ?? ""] = call.Arg("deviceToken");
            return Reply.Ok(new JObject { ["status"] = "Registered" });
        }

        void SendVerification(Call call, Account account)
        {
            account.VerifyCode = Store.NewCode(24);
            Outbox.Send("verify", account.Email, "Please verify your email address",
                $"Hi {account.FirstName},\n\nPlease confirm that {account.Email} is your email address by opening this link:\n{call.BaseUrl}/account/verify?code={account.VerifyCode}");
        }

        string VerifyEmailPage(HttpContext ctx, IFormCollection form)
        {
            var code = ctx.Request.Query["code"].ToString();
            var account = Store.State.Accounts.FirstOrDefault(a => a.VerifyCode != null && a.VerifyCode == code);
            if (account == null)
            {
                return "<p>This link is no longer valid.</p>";
            }
            account.IsEmailVerified = true;
            account.VerifyCode = null;
            return $"<p>Thank you. {WebUtility.HtmlEncode(account.Email)} is verified.</p>";
        }

        string ResetPasswordPage(HttpContext ctx, IFormCollection form)
        {
            var code = form?["code"].ToString() ?? ctx.Request.Query["code"].ToString();
            var account = Store.State.Accounts.FirstOrDefault(a => a.ResetCode != null && a.ResetCode == code && a.ResetExpires > DateTimeOffset.UtcNow);
            if (account == null)
            {
                return "<p>This link is no longer valid.</p>";
            }
            var password = form?["password"].ToString();
            if (string.IsNullOrEmpty(password))
            {
                return $"<form method=\"post\" action=\"/account/reset\"><input type=\"hidden\" name=\"code\" value=\"{WebUtility.HtmlEncode(code)}\">" +
                    "<p>New password: <input type=\"password\" name=\"password\"> <button type=\"submit\">Save</button></p></form>";
            }
            account.SetPassword(password);
            account.ResetCode = null;
            return "<p>Your password has been changed. You can log in with it now.</p>";
        }

        // ---- avatar images (the blob store) ----

        static readonly Regex BlobName = new Regex("^avatars/[A-Za-z0-9-]+\\.jpg$");

        string Sign(string name) =>
            Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(Store.State.BlobSecret), Encoding.UTF8.GetBytes(name))).ToLowerInvariant();

        async Task PutBlobAsync(HttpContext ctx)
        {
            var name = (string)ctx.Request.RouteValues["name"];
            string signature;
            lock (Store.Lock)
            {
                signature = BlobName.IsMatch(name) ? Sign(name) : null;
            }
            if (signature == null || ctx.Request.Query["sig"] != signature)
            {
                ctx.Response.StatusCode = 403;
                return;
            }
            var path = Path.Combine(BlobFolder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            await using (var file = File.Create(path))
            {
                await ctx.Request.Body.CopyToAsync(file);
            }
            ctx.Response.StatusCode = 201;
        }

        async Task GetBlobAsync(HttpContext ctx)
        {
            var name = (string)ctx.Request.RouteValues["name"];
            var path = Path.Combine(BlobFolder, name);
            if (!BlobName.IsMatch(name) || !File.Exists(path))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = "image/jpeg";
            await ctx.Response.SendFileAsync(path);
        }
    }
}

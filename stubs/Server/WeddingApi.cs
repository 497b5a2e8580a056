// Stand-in for the backend's wedding APIs: data-version check, invitations (info, send, resend), ownership transfer,
// vendor tasks, export by mail and the sanity check of the app's counts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal partial class Backend
    {
        const string AcceptInvitationLink = "https://www.valvira.example/app/shared/acceptInvitation?code=";

        /// <summary>The wedding named by the body (or the X-Wedding-Id header) and the caller's WeddingPerson in it.</summary>
        Reply Membership(Call call, string weddingId, out JObject wedding, out JObject person)
        {
            wedding = Store.Wedding(weddingId ?? call.WeddingHeader);
            person = Store.Member(call.Account, Store.Str(wedding, "id"));
            if (wedding == null)
            {
                return Reply.Error(404, "The wedding does not exist.");
            }
            return person == null ? Reply.Error(403, "You are not on the planning team of this wedding.") : null;
        }

        /// <summary>"Updated" when the wedding changed after this installation last pulled it, else "Current".</summary>
        Reply DbVersionCheck(Call call)
        {
            var refused = Membership(call, call.Arg("weddingId"), out var wedding, out _);
            if (refused != null)
            {
                return refused;
            }
            var weddingId = Store.Str(wedding, "id");
            var installation = call.Http.Request.Headers["X-ZUMO-INSTALLATION-ID"].FirstOrDefault() ?? call.Account.Id;
            Store.State.PullMarks.TryGetValue(installation + "|" + weddingId, out var mark);
            var updated = mark == null || string.CompareOrdinal(Store.LastChange(weddingId), mark) > 0;
            return Reply.Ok(new JObject { ["success"] = true, ["status"] = updated ? "Updated" : "Current" });
        }

        Reply InvitationInfo(Call call)
        {
            var code = call.Arg("invitationCode") ?? "";
            if (!Store.State.InvitationCodes.TryGetValue(code, out var id) || !Store.Rows(Store.InvitationTable).TryGetValue(id, out var invitation) || Store.IsDeleted(invitation))
            {
                return Reply.Ok(new JArray());
            }
            var email = Store.Str(invitation, "EmailSentTo");
            return Reply.Ok(new JArray(new JObject
            {
                ["invitationCode"] = code,
                ["emailSentTo"] = email,
                ["dateAccepted"] = invitation["DateAccepted"],
                ["inviteeLogin"] = Store.AccountByEmail(email)?.Email,
            }));
        }

        /// <summary>A new invitation (uses one of the wedding's invitations) or, with invitationId, a resend.</summary>
        Reply SendInvitation(Call call)
        {
            var refused = Membership(call, call.Arg("weddingId"), out var wedding, out var person);
            if (refused != null)
            {
                return refused;
            }
            if (!Store.Bool(person, "isWeddingOwner") && !Store.Bool(person, "canInvite"))
            {
                return Reply.Error(403, "You may not invite people to this wedding.");
            }
            if (!call.Account.IsEmailVerified)
            {
                return Reply.Error(403, "Please verify your email before you invite others.");
            }
            var weddingId = Store.Str(wedding, "id");
            JObject invitation;
            var invitationId = call.Arg("invitationId");
            if (invitationId != null)
            {
                if (!Store.Rows(Store.InvitationTable).TryGetValue(invitationId, out invitation) || Store.IsDeleted(invitation)
                    || Store.Str(invitation, "WeddingId") != weddingId || Store.Str(invitation, "DateAccepted") != null)
                {
                    return Reply.Error(404, "There is no pending invitation to resend.");
                }
                invitation["SendCount"] = (invitation.Value<int?>("SendCount") ?? 0) + 1;
                invitation["DateSent"] = Store.Stamp();
                Store.Touch(invitation);
            }
            else
            {
                var email = call.Arg("email")?.Trim();
                if (string.IsNullOrEmpty(email))
                {
                    return Reply.Error(400, "Please enter an email address.");
                }
                if ((wedding.Value<int?>("availableInvitations") ?? 0) < 1)
                {
                    return Reply.Error(403, "This wedding has no invitations left.");
                }
                if (Store.Live("WeddingPerson", weddingId).Any(p => string.Equals(Store.AccountById(Store.Str(p, "accountId"))?.Email, email, StringComparison.OrdinalIgnoreCase)))
                {
                    return Reply.Error(400, email + " is already on the planning team.");
                }
                invitation = Store.Insert(Store.InvitationTable, new JObject
                {
                    ["AvatarUrl"] = null,
                    ["DateAccepted"] = null,
                    ["DateSent"] = Store.Stamp(),
                    ["EmailSentTo"] = email,
                    ["FirstName"] = call.Arg("firstName"),
                    ["LastName"] = call.Arg("lastName"),
                    ["SendCount"] = 1,
                    ["SenderAccountId"] = call.Account.Id,
                    ["WeddingId"] = weddingId,
                    ["WeddingRole"] = call.Arg("weddingRole"),
                    ["Status"] = "Sent",
                    ["canInvite"] = call.Body.Value<bool?>("canInvite") ?? false,
                    ["canAccessPayments"] = (call.Body.Value<bool?>("canAccessPayments") ?? false) && Store.CanAccessPayments(person),
                });
                Store.State.InvitationCodes[Store.NewCode(8)] = Store.Str(invitation, "id");
                wedding["availableInvitations"] = (wedding.Value<int?>("availableInvitations") ?? 0) - 1;
                Store.Touch(wedding);
                call.Changed("Wedding", wedding);
                AddActivity(call, weddingId, Store.Str(person, "id"), "insert", Store.InvitationTable, Store.Str(invitation, "id"), newValue: Label(Store.InvitationTable, invitation));
            }
            call.Changed(Store.InvitationTable, invitation);
            var code = Store.State.InvitationCodes.First(c => c.Value == Store.Str(invitation, "id")).Key;
            Outbox.Send("invitation", Store.Str(invitation, "EmailSentTo"),
                $"{call.Account.FullName} invited you to plan {Store.Str(wedding, "name1")} & {Store.Str(wedding, "name2")}'s wedding",
                $"Hi {Store.Str(invitation, "FirstName")},\n\n{call.Account.FullName} invited you to join the planning team of {Store.Str(wedding, "name1")} & {Store.Str(wedding, "name2")}'s wedding on ValviRa.\n\n" +
                $"Open this link on your phone to join:\n{AcceptInvitationLink}{code}\n\nInvitation code: {code}");
            return Reply.Ok(invitation);
        }

        Reply UpdateWeddingOwner(Call call)
        {
            var refused = Membership(call, call.Arg("weddingId"), out var wedding, out var person);
            if (refused != null)
            {
                return refused;
            }
            if (!Store.Bool(person, "isWeddingOwner"))
            {
                return Reply.Error(403, "Only the owner can hand the wedding on.");
            }
            var weddingId = Store.Str(wedding, "id");
            var target = Store.Live("WeddingPerson", weddingId).FirstOrDefault(p => Store.Str(p, "id") == call.Arg("weddingPersonId"));
            if (target == null)
            {
                return Reply.Error(404, "That person is not on the planning team.");
            }
            if (target != person)
            {
                person["isWeddingOwner"] = false;
                target["isWeddingOwner"] = true;
                target["canInvite"] = true;
                target["canAccessPayments"] = true;
                Store.Touch(person);
                Store.Touch(target);
                call.Changed("WeddingPerson", person);
                call.Changed("WeddingPerson", target);
                AddActivity(call, weddingId, Store.Str(person, "id"), "newOwner", "Wedding", weddingId,
                    oldValue: Label("WeddingPerson", person), newValue: Label("WeddingPerson", target));
            }
            return Reply.Ok(call.Body);
        }

        /// <summary>Adds the standard tasks of the vendor's type (the ones it does not have yet) to the vendor.</summary>
        Reply AddTasksToVendor(Call call)
        {
            var vendorId = call.Arg("vendorId");
            Store.Rows("Vendor").TryGetValue(vendorId ?? "", out var vendor);
            var refused = Membership(call, call.Arg("weddingId") ?? Store.Str(vendor, "weddingId"), out var wedding, out _);
            if (refused != null)
            {
                return refused;
            }
            if (vendorId == null)
            {
                return Reply.Error(400, "No vendor given.");
            }
            var type = call.Arg("vendorType") ?? Store.Str(vendor, "vendorTypeName");
            var templates = (Seed.Tasks["vendor"][type ?? ""] ?? Seed.Tasks["vendor"]["default"]).Children<JObject>();
            var existing = Store.Live("Task", Store.Str(wedding, "id")).Where(t => Store.Str(t, "vendorId") == vendorId).Select(t => Store.Str(t, "nameEnglish")).ToList();
            foreach (var template in templates.Where(t => !existing.Contains(Store.Str(t, "name").Replace("{type}", type ?? "vendor"))))
            {
                AddTask(call, wedding, template, vendorId, type);
            }
            return Reply.Ok(call.Body);
        }

        /// <summary>Mails the wedding's tasks, vendors, payments and notes as CSV files to the caller (premium, verified email).</summary>
        Reply ExportFiles(Call call)
        {
            var refused = Membership(call, null, out var wedding, out var person);
            if (refused != null)
            {
                return refused;
            }
            if (!Store.Bool(wedding, "isPaid"))
            {
                return Reply.Error(403, "Please purchase ValviRa Premium to export your wedding.");
            }
            if (!call.Account.IsEmailVerified)
            {
                return Reply.Error(403, "Please verify your email to export your wedding.");
            }
            CultureInfo culture;
            try
            {
                culture = CultureInfo.GetCultureInfo(call.Query("locale") ?? "");
            }
            catch (CultureNotFoundException)
            {
                culture = CultureInfo.InvariantCulture;
            }
            var offset = TimeZoneOffset(call.Query("timezone"));
            string D(JObject row, string name) => Date(row[name])?.ToOffset(offset).ToString("d", culture) ?? "";
            string S(JObject row, string name) => Store.Str(row, name) ?? "";
            var weddingId = Store.Str(wedding, "id");
            var vendors = Store.Live("Vendor", weddingId).ToList();
            string VendorName(JObject row) => vendors.FirstOrDefault(v => Store.Str(v, "id") == Store.Str(row, "vendorId"))?.Value<string>("name") ?? "";
            var files = new Dictionary<string, string>
            {
                ["tasks.csv"] = Csv(new[] { "Task", "Due date", "Completed", "Date completed", "Vendor" },
                    Store.Live("Task", weddingId).OrderBy(t => Store.Str(t, "dueDate")).Select(t => new[] { S(t, "name"), D(t, "dueDate"), Store.Bool(t, "completed") ? "Yes" : "No", D(t, "dateCompleted"), VendorName(t) })),
                ["vendors.csv"] = Csv(new[] { "Type", "Name", "Contact first name", "Contact last name", "Phone", "Email", "Website", "Address", "Address 2", "City", "Region", "Postal code", "Country" },
                    vendors.Where(v => !Store.Bool(v, "isStub")).Select(v => new[] { S(v, "vendorTypeName"), S(v, "name"), S(v, "contactFirstName"), S(v, "contactLastName"), S(v, "contactPhone"), S(v, "contactEmail"), S(v, "contactUrl"), S(v, "address1"), S(v, "address2"), S(v, "city"), S(v, "region"), S(v, "postalCode"), S(v, "country") })),
                ["notes.csv"] = Csv(new[] { "Note", "Task", "Vendor", "Updated" },
                    Store.Live("Note", weddingId).Select(n => new[] { S(n, "text"), Store.Live("Task", weddingId).FirstOrDefault(t => Store.Str(t, "id") == Store.Str(n, "taskId"))?.Value<string>("name") ?? "", VendorName(n), D(n, "updatedAt") })),
            };
            if (Store.CanAccessPayments(person))
            {
                files["payments.csv"] = Csv(new[] { "Payment", "Payee", "Amount", "Due date", "Paid", "Paid date", "Method", "Memo" },
                    Store.Live("Payment", weddingId).OrderBy(p => Store.Str(p, "dueDate")).Select(p => new[] { S(p, "name"), S(p, "payee"), p.Value<decimal?>("amount")?.ToString("N2", culture) ?? "", D(p, "dueDate"), Store.Bool(p, "completed") ? "Yes" : "No", D(p, "paidDate"), S(p, "method"), S(p, "memo") }));
            }
            Outbox.Send("export", call.Account.Email, $"Your wedding data: {Store.Str(wedding, "name1")} & {Store.Str(wedding, "name2")}",
                $"Hi {call.Account.FirstName},\n\nAttached are your wedding's {string.Join(", ", files.Keys.Select(k => k.Replace(".csv", "")))} as CSV files.", files);
            return Reply.Ok(new JObject { ["status"] = "Sent" });
        }

        /// <summary>The offset of a time zone given by id or by a display name that starts with "(UTC+hh:mm)".</summary>
        static TimeSpan TimeZoneOffset(string zone)
        {
            if (string.IsNullOrEmpty(zone))
            {
                return TimeSpan.Zero;
            }
            if (TimeZoneInfo.TryFindSystemTimeZoneById(zone, out var info))
            {
                return info.GetUtcOffset(DateTimeOffset.UtcNow);
            }
            var start = zone.IndexOf("UTC", StringComparison.Ordinal);
            return start >= 0 && zone.Length >= start + 9 && TimeSpan.TryParse(zone.Substring(start + 4, 5), CultureInfo.InvariantCulture, out var offset)
                ? (zone[start + 3] == '-' ? -offset : offset)
                : TimeSpan.Zero;
        }

        static string Csv(string[] header, IEnumerable<string[]> rows)
        {
            static string Cell(string value) => value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
            var text = new StringBuilder();
            foreach (var row in new[] { header }.Concat(rows))
            {
                text.Append(string.Join(",", row.Select(Cell))).Append("\r\n");
            }
            return text.ToString();
        }

        /// <summary>Compares the app's counts with the server's copy of the wedding; mismatches name the counts that differ.</summary>
        Reply SanityCheck(Call call)
        {
            var refused = Membership(call, call.Arg("weddingId"), out var wedding, out var person);
            if (refused != null)
            {
                return refused;
            }
            var weddingId = Store.Str(wedding, "id");
            var tasks = Store.Live("Task", weddingId).ToList();
            var vendors = Store.Live("Vendor", weddingId).ToList();
            var payments = Store.CanAccessPayments(person) ? Store.Live("Payment", weddingId).ToList() : new List<JObject>();
            var counts = new Dictionary<string, int>
            {
                ["numUncompletedTasks"] = tasks.Count(t => !Store.Bool(t, "completed")),
                ["numCompletedTasks"] = tasks.Count(t => Store.Bool(t, "completed")),
                ["numNonStubVendors"] = vendors.Count(v => !Store.Bool(v, "isStub")),
                ["numStubVendors"] = vendors.Count(v => Store.Bool(v, "isStub")),
                ["numNotes"] = Store.Live("Note", weddingId).Count(),
                ["numUnpaidPayments"] = payments.Count(p => !Store.Bool(p, "completed")),
                ["numPaidPayments"] = payments.Count(p => Store.Bool(p, "completed")),
            };
            var mismatches = counts.Where(c => call.Body[c.Key] != null && call.Body.Value<int?>(c.Key) != c.Value).Select(c => c.Key).ToList();
            return Reply.Ok(new JObject
            {
                ["Status"] = mismatches.Count == 0 ? "Sane" : "Mismatch",
                ["sane"] = mismatches.Count == 0 ? 1 : 0,
                ["mismatches"] = new JArray(mismatches),
            });
        }
    }
}

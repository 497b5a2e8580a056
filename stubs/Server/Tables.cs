// Stand-in for the backend's table endpoints (/tables/{Table}, the Azure Mobile Apps table protocol): queries with
// $filter/$orderby/$skip/$top/__includeDeleted, inserts, updates and soft deletes, scoped to the caller's weddings,
// with the activity feed rows the server writes for team changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal partial class Backend
    {
        static readonly string[] SystemFields = { "id", "createdAt", "updatedAt", "version", "deleted" };

        /// <summary>Tables whose rows only the server creates.</summary>
        static readonly string[] ServerCreated = { "Wedding", "WeddingPerson", "Activity", "Invitation" };

        /// <summary>Fields the server owns on each table; client writes to them are ignored.</summary>
        static readonly Dictionary<string, string[]> ServerOwned = new Dictionary<string, string[]>
        {
            ["Wedding"] = new[] { "isPaid", "availableInvitations" },
            ["WeddingPerson"] = new[] { "accountId", "isWeddingOwner", "canInvite", "canAccessPayments" },
            ["Invitation"] = new[] { "DateAccepted", "DateSent", "SendCount", "SenderAccountId", "EmailSentTo" },
        };

        static readonly string[] FeedTables = { "Task", "Payment", "Vendor", "Note", "GuestEvent", "GuestParty", "GuestFoodOption", "GuestGroup" };

        Reply TableGet(Call call, string table, string id)
        {
            IEnumerable<JObject> rows;
            if (Store.ReferenceTables.Contains(table))
            {
                rows = Store.Reference[table];
            }
            else if (Store.WeddingTables.Contains(table))
            {
                var refused = call.NeedAccount();
                if (refused != null)
                {
                    return refused;
                }
                var weddings = Store.WeddingsOf(call.Account).ToList();
                if (call.WeddingHeader != null)
                {
                    if (!weddings.Contains(call.WeddingHeader))
                    {
                        return Reply.Error(403, "You are not on the planning team of this wedding.");
                    }
                    weddings = new List<string> { call.WeddingHeader };
                }
                var payments = weddings.Where(w => Store.CanAccessPayments(Store.Member(call.Account, w))).ToList();
                var visible = table == "Payment" ? payments : weddings;
                rows = Store.Rows(table).Values.Where(r => visible.Contains(Store.WeddingOf(table, r)));
                if (table == "Wedding" && id == null)
                {
                    var installation = call.Http.Request.Headers["X-ZUMO-INSTALLATION-ID"].FirstOrDefault() ?? call.Account.Id;
                    foreach (var wedding in weddings)
                    {
                        Store.State.PullMarks[installation + "|" + wedding] = Store.FormatDate(new DateTime(Store.State.LastStampTicks, DateTimeKind.Utc));
                    }
                }
            }
            else
            {
                return Reply.Error(404, "There is no table " + table + ".");
            }

            if (id != null)
            {
                var row = rows.FirstOrDefault(r => string.Equals(Store.Str(r, "id"), id, StringComparison.OrdinalIgnoreCase) && !Store.IsDeleted(r));
                return row == null ? Reply.Error(404, "Not found.") : Reply.Ok(row);
            }
            if (call.Query("__includeDeleted") != "true")
            {
                rows = rows.Where(r => !Store.IsDeleted(r));
            }
            try
            {
                var filter = call.Query("$filter");
                if (!string.IsNullOrWhiteSpace(filter))
                {
                    var predicate = new ODataFilter(filter).Parse();
                    rows = rows.Where(r => predicate(r) is bool b && b);
                }
                var list = rows.ToList();
                var orderby = call.Query("$orderby");
                if (!string.IsNullOrWhiteSpace(orderby))
                {
                    var keys = orderby.Split(',').Select(k => k.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToList();
                    list.Sort((a, b) =>
                    {
                        foreach (var key in keys)
                        {
                            var c = ODataFilter.Compare(ODataFilter.Field(a, key[0]), ODataFilter.Field(b, key[0]));
                            if (c != 0)
                            {
                                return key.Length > 1 && key[1] == "desc" ? -c : c;
                            }
                        }
                        return 0;
                    });
                }
                var count = list.Count;
                var skip = int.TryParse(call.Query("$skip"), out var s) ? s : 0;
                var top = int.TryParse(call.Query("$top"), out var t) ? t : 50;
                var page = new JArray(list.Skip(skip).Take(top));
                return Reply.Ok(call.Query("$inlinecount") == "allpages" ? new JObject { ["results"] = page, ["count"] = count } : page);
            }
            catch (FormatException e)
            {
                return Reply.Error(400, e.Message);
            }
        }

        Reply TableInsert(Call call, string table)
        {
            if (table == "Devices")
            {
                return Device(call);
            }
            if (table == "UsageLog")
            {
                var log = (JObject)call.Body.DeepClone();
                log.Remove("Id");
                log["id"] = Store.NewId();
                log["receivedAt"] = Store.Stamp();
                Store.State.UsageLogs.Add(log);
                return new Reply { Status = 201, Body = log };
            }
            if (Store.ReferenceTables.Contains(table) || ServerCreated.Contains(table))
            {
                return Reply.Error(403, "Rows of " + table + " are written by the server.");
            }
            if (!Store.WeddingTables.Contains(table))
            {
                return Reply.Error(404, "There is no table " + table + ".");
            }
            var refused = call.NeedAccount();
            if (refused != null)
            {
                return refused;
            }
            var key = Store.WeddingKey(table);
            var weddingId = Store.Str(call.Body, key) ?? call.WeddingHeader;
            if (weddingId == null)
            {
                return Reply.Error(400, "No wedding given.");
            }
            var person = Store.Member(call.Account, weddingId);
            if (person == null || (table == "Payment" && !Store.CanAccessPayments(person)))
            {
                return Reply.Error(403, "You may not change this wedding's " + table + " rows.");
            }
            var id = Store.Str(call.Body, "id");
            // An insert of a known id becomes an update in this stub, while Azure Mobile Apps
            // answers 409 Conflict.
            if (id != null && Store.Rows(table).TryGetValue(id, out var existing))
            {
                // An insert of a known id is an upsert, so a repeated push is not lost.
                // Its null fields leave the server's values as they are.
                if (Store.WeddingOf(table, existing) != weddingId)
                {
                    return Reply.Error(409, "The id is taken.");
                }
                foreach (var empty in call.Body.Properties().Where(p => p.Value.Type == JTokenType.Null).ToList())
                {
                    empty.Remove();
                }
                if (Store.IsDeleted(existing))
                {
                    return Reply.Ok(existing);
                }
                return TableUpdate(call, table, id);
            }
            var row = new JObject();
            foreach (var property in call.Body.Properties().Where(p => !SystemFields.Contains(p.Name) || p.Name == "id"))
            {
                SetField(row, property.Name, property.Value);
            }
            SetField(row, key, weddingId);
            Store.Insert(table, row);
            call.Changed(table, row);
            if (FeedTables.Contains(table))
            {
                AddActivity(call, weddingId, Store.Str(person, "id"), "insert", table, Store.Str(row, "id"), newValue: Label(table, row));
            }
            return new Reply { Status = 201, Body = row };
        }

        Reply TableUpdate(Call call, string table, string id)
        {
            if (!Store.WeddingTables.Contains(table) || table == "Activity")
            {
                return Reply.Error(Store.ReferenceTables.Contains(table) || table == "Activity" ? 403 : 404, "Rows of " + table + " cannot be changed.");
            }
            var refused = call.NeedAccount();
            if (refused != null)
            {
                return refused;
            }
            // No If-Match version is checked here, so a stale update is applied; Azure Mobile Apps
            // answers 412 when the version differs.
            if (!Store.Rows(table).TryGetValue(id, out var row) || Store.IsDeleted(row))
            {
                return Reply.Error(404, "Not found.");
            }
            var weddingId = Store.WeddingOf(table, row);
            var person = Store.Member(call.Account, weddingId);
            if (person == null || (table == "Payment" && !Store.CanAccessPayments(person))
                || (table == "WeddingPerson" && Store.Str(person, "id") != Store.Str(row, "id") && !Store.Bool(person, "isWeddingOwner")))
            {
                return Reply.Error(403, "You may not change this row.");
            }
            var owned = SystemFields.Concat(new[] { Store.WeddingKey(table) }).Concat(ServerOwned.GetValueOrDefault(table) ?? new string[0]).ToList();
            var old = (JObject)row.DeepClone();
            foreach (var property in call.Body.Properties().Where(p => !owned.Contains(p.Name, StringComparer.OrdinalIgnoreCase)))
            {
                SetField(row, property.Name, property.Value);
            }
            if (Store.Str(row, "deletedAt") != null)
            {
                row["deletedAt"] = old["deletedAt"];
                return TableDelete(call, table, id);
            }
            if (!JToken.DeepEquals(old, row))
            {
                Store.Touch(row);
                call.Changed(table, row);
                UpdateActivity(call, table, weddingId, Store.Str(person, "id"), old, row);
            }
            return Reply.Ok(row);
        }

        Reply TableDelete(Call call, string table, string id)
        {
            if (!Store.WeddingTables.Contains(table) || ServerCreated.Contains(table) && table != "WeddingPerson" && table != "Invitation")
            {
                return Reply.Error(Store.WeddingTables.Contains(table) || Store.ReferenceTables.Contains(table) ? 403 : 404, "Rows of " + table + " cannot be deleted.");
            }
            var refused = call.NeedAccount();
            if (refused != null)
            {
                return refused;
            }
            if (!Store.Rows(table).TryGetValue(id, out var row))
            {
                return Reply.Error(404, "Not found.");
            }
            var weddingId = Store.WeddingOf(table, row);
            var person = Store.Member(call.Account, weddingId);
            var self = table == "WeddingPerson" && Store.Str(person, "id") == Store.Str(row, "id");
            if (person == null || (table == "Payment" && !Store.CanAccessPayments(person))
                || (table == "WeddingPerson" && !self && !Store.Bool(person, "isWeddingOwner")))
            {
                return Reply.Error(403, "You may not delete this row.");
            }
            if (Store.IsDeleted(row))
            {
                return Reply.Ok(row);
            }
            if (table == "Invitation" && Store.Str(row, "DateAccepted") == null)
            {
                // Revoking a pending invitation gives the wedding its invitation back.
                var wedding = Store.Wedding(weddingId);
                wedding["availableInvitations"] = (wedding.Value<int?>("availableInvitations") ?? 0) + 1;
                Store.Touch(wedding);
                call.Changed("Wedding", wedding);
            }
            Store.SoftDelete(row);
            call.Changed(table, row);
            if (table == "Vendor" && Store.Bool(row, "isStub"))
            {
                // A vendor type's stub goes with its tasks.
                foreach (var task in Store.Live("Task", weddingId).Where(t => Store.Str(t, "vendorId") == id).ToList())
                {
                    Store.SoftDelete(task);
                    call.Changed("Task", task);
                }
            }
            if (FeedTables.Contains(table) || table == "Invitation" || table == "WeddingPerson")
            {
                AddActivity(call, weddingId, Store.Str(person, "id"), self ? "leave" : "delete", table, id, oldValue: Label(table, row));
            }
            return Reply.Ok(row);
        }

        /// <summary>POST /tables/Devices: one record per device id (anonymous).</summary>
        Reply Device(Call call)
        {
            var deviceId = Store.Str(call.Body, "deviceId") ?? Store.NewId();
            var device = (JObject)call.Body.DeepClone();
            device.Remove("Id");
            device["id"] = Store.State.Devices.TryGetValue(deviceId, out var known) ? known["id"] : Store.NewId();
            device["updatedAt"] = Store.Stamp();
            Store.State.Devices[deviceId] = device;
            return new Reply { Status = 201, Body = device };
        }

        /// <summary>The feed's activity for a changed row, by the rules of the app's activity sentences.</summary>
        void UpdateActivity(Call call, string table, string weddingId, string actor, JObject old, JObject row)
        {
            var label = Label(table, row);
            var id = Store.Str(row, "id");
            string Changed(string name) => Store.Str(old, name) != Store.Str(row, name) ? name : null;
            if (table == "Task" || table == "Payment")
            {
                if (Changed("completed") != null)
                {
                    AddActivity(call, weddingId, actor, Store.Bool(row, "completed") ? "complete" : "incomplete", table, id, displayName: label);
                }
                else if (Changed("dueDate") != null && Store.Str(old, "dueDate") != null && Store.Str(row, "dueDate") != null)
                {
                    AddActivity(call, weddingId, actor, "editDate", table, id, label, Store.Str(old, "dueDate"), Store.Str(row, "dueDate"));
                }
                else if (Changed("dateCompleted") != null && Store.Str(old, "dateCompleted") != null && Store.Str(row, "dateCompleted") != null)
                {
                    AddActivity(call, weddingId, actor, "edComDate", table, id, label, Store.Str(old, "dateCompleted"), Store.Str(row, "dateCompleted"));
                }
                else
                {
                    AddActivity(call, weddingId, actor, "update", table, id, displayName: label);
                }
            }
            else if (table == "Vendor")
            {
                AddActivity(call, weddingId, actor, "update", table, id, displayName: label);
            }
            else if (table == "Note")
            {
                AddActivity(call, weddingId, actor, "update", table, id, oldValue: Store.Str(old, "text"), newValue: Store.Str(row, "text"));
            }
            else if (table == "GuestFoodOption")
            {
                AddActivity(call, weddingId, actor, "update", table, id, oldValue: label);
            }
            else if (table == "GuestParty" || table == "GuestGroup" || table == "GuestEvent")
            {
                AddActivity(call, weddingId, actor, "update", table, id, newValue: label);
            }
        }

        static string Label(string table, JObject row) => table switch
        {
            "Note" => Store.Str(row, "text"),
            "Payment" => Store.Str(row, "payee") ?? Store.Str(row, "name"),
            "Invitation" => $"{Store.Str(row, "FirstName")} {Store.Str(row, "LastName")}".Trim(),
            "WeddingPerson" => $"{Store.Str(row, "firstName")} {Store.Str(row, "lastName")}".Trim(),
            _ => Store.Str(row, "name"),
        };

        /// <summary>Sets a field under the name the row already uses for it (names match case-insensitively).</summary>
        static void SetField(JObject row, string name, JToken value)
        {
            var existing = row.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                existing.Value = value?.DeepClone() ?? JValue.CreateNull();
            }
            else
            {
                row[name] = value?.DeepClone() ?? JValue.CreateNull();
            }
        }
    }

    /// <summary>
    /// The part of OData $filter the table queries use: comparisons (eq ne gt ge lt le), and/or/not, parentheses,
    /// literals (strings, numbers, true/false/null, datetime'…', datetimeoffset'…') and the string functions
    /// startswith, endswith, substringof, tolower, toupper.
    /// </summary>
    internal class ODataFilter
    {
        readonly List<string> tokens = new List<string>();
        int position;

        public ODataFilter(string text)
        {
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(' || c == ')' || c == ',')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    var start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')' && text[i] != ',' && text[i] != '\'')
                    {
                        i++;
                    }
                    if (i < text.Length && text[i] == '\'')
                    {
                        // A quoted literal, possibly with a type prefix such as datetimeoffset'…'; '' escapes a quote.
                        i++;
                        while (i < text.Length && !(text[i] == '\'' && (i + 1 >= text.Length || text[i + 1] != '\'')))
                        {
                            i += text[i] == '\'' ? 2 : 1;
                        }
                        i++;
                    }
                    tokens.Add(text.Substring(start, Math.Min(i, text.Length) - start));
                }
            }
        }

        public Func<JObject, object> Parse()
        {
            var expression = Or();
            if (position != tokens.Count)
            {
                throw new FormatException("Unexpected '" + tokens[position] + "' in $filter.");
            }
            return expression;
        }

        string Peek => position < tokens.Count ? tokens[position] : null;

        string Next() => position < tokens.Count ? tokens[position++] : throw new FormatException("The $filter ends too soon.");

        Func<JObject, object> Or()
        {
            var left = And();
            while (Peek == "or")
            {
                Next();
                var l = left;
                var r = And();
                left = row => l(row) is true || r(row) is true;
            }
            return left;
        }

        Func<JObject, object> And()
        {
            var left = Comparison();
            while (Peek == "and")
            {
                Next();
                var l = left;
                var r = Comparison();
                left = row => l(row) is true && r(row) is true;
            }
            return left;
        }

        Func<JObject, object> Comparison()
        {
            if (Peek == "not")
            {
                Next();
                var inner = Comparison();
                return row => !(inner(row) is true);
            }
            var left = Operand();
            var op = Peek;
            // OData's arithmetic operators (add, sub, mul, div, mod) are not parsed here, so a
            // filter using them fails with a 400.
            if (op is "eq" or "ne" or "gt" or "ge" or "lt" or "le")
            {
                Next();
                var right = Operand();
                return row =>
                {
                    var a = left(row);
                    var b = right(row);
                    if (a == null || b == null)
                    {
                        return op == "eq" ? a == b : op == "ne" ? a != b : false;
                    }
                    var c = Compare(a, b);
                    return op switch { "eq" => c == 0, "ne" => c != 0, "gt" => c > 0, "ge" => c >= 0, "lt" => c < 0, _ => c <= 0 };
                };
            }
            return left;
        }

        Func<JObject, object> Operand()
        {
            var token = Next();
            if (token == "(")
            {
                var inner = Or();
                Expect(")");
                return inner;
            }
            if (token.EndsWith("'"))
            {
                var quote = token.IndexOf('\'');
                var prefix = token.Substring(0, quote);
                var text = token.Substring(quote + 1, token.Length - quote - 2).Replace("''", "'");
                if (prefix is "datetime" or "datetimeoffset")
                {
                    var date = DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    return _ => date;
                }
                return _ => text;
            }
            switch (token)
            {
                case "null":
                    return _ => null;
                case "true":
                    return _ => true;
                case "false":
                    return _ => false;
            }
            if (decimal.TryParse(token.TrimEnd('m', 'M', 'd', 'D', 'f', 'F', 'L', 'l'), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return _ => number;
            }
            if (Peek == "(")
            {
                Next();
                var args = new List<Func<JObject, object>> { Or() };
                while (Peek == ",")
                {
                    Next();
                    args.Add(Or());
                }
                Expect(")");
                string S(JObject row, int i) => args[i](row)?.ToString() ?? "";
                // Only these five functions exist here; other OData functions such as length,
                // indexof, substring or year give a 400 instead of a result.
                return token switch
                {
                    "startswith" => row => S(row, 0).StartsWith(S(row, 1), StringComparison.Ordinal),
                    "endswith" => row => S(row, 0).EndsWith(S(row, 1), StringComparison.Ordinal),
                    "substringof" => row => S(row, 1).Contains(S(row, 0), StringComparison.Ordinal),
                    "tolower" => row => args[0](row)?.ToString().ToLowerInvariant(),
                    "toupper" => row => args[0](row)?.ToString().ToUpperInvariant(),
                    _ => throw new FormatException("The function " + token + " is not supported."),
                };
            }
            return row => Field(row, token);
        }

        void Expect(string token)
        {
            if (Next() != token)
            {
                throw new FormatException("Expected '" + token + "' in $filter.");
            }
        }

        /// <summary>A row's field as a plain value (string, decimal, bool or null).</summary>
        public static object Field(JObject row, string name)
        {
            var token = row.GetValue(name, StringComparison.OrdinalIgnoreCase) as JValue;
            return token?.Type switch
            {
                null or JTokenType.Null => null,
                JTokenType.Integer or JTokenType.Float => Convert.ToDecimal(token.Value, CultureInfo.InvariantCulture),
                JTokenType.Boolean => (bool)token,
                _ => token.ToString(CultureInfo.InvariantCulture),
            };
        }

        /// <summary>Orders two values; a date on either side compares both as dates, a number both as numbers.</summary>
        public static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            if (a is DateTimeOffset || b is DateTimeOffset)
            {
                return AsDate(a).CompareTo(AsDate(b));
            }
            if (a is decimal && b is decimal)
            {
                return ((decimal)a).CompareTo((decimal)b);
            }
            if (a is bool && b is bool)
            {
                return ((bool)a).CompareTo((bool)b);
            }
            return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        static DateTimeOffset AsDate(object value) => value is DateTimeOffset d ? d
            : DateTimeOffset.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var parsed) ? parsed : DateTimeOffset.MinValue;
    }
}

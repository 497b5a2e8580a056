// Stand-in for the backend's database: accounts, sessions, the table rows of every wedding, invitation codes,
// device records and usage logs. Held in memory under one lock and saved to state.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal class Account
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string AvatarUrl { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordSalt { get; set; }
        public bool IsEmailVerified { get; set; }
        public string VerifyCode { get; set; }
        public string ResetCode { get; set; }
        public DateTimeOffset? ResetExpires { get; set; }
        public bool Expired { get; set; }
        public Dictionary<string, string> PushTokens { get; set; } = new Dictionary<string, string>();

        public string FullName => $"{FirstName} {LastName}".Trim();

        public void SetPassword(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            PasswordSalt = Convert.ToBase64String(salt);
            PasswordHash = Hash(password, salt);
        }

        public bool CheckPassword(string password)
        {
            if (password == null || PasswordHash == null)
            {
                return false;
            }
            var hash = Hash(password, Convert.FromBase64String(PasswordSalt));
            return CryptographicOperations.FixedTimeEquals(Convert.FromBase64String(hash), Convert.FromBase64String(PasswordHash));
        }

        static string Hash(string password, byte[] salt) =>
            Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32));
    }

    internal class StoreState
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
        /// <summary>Auth token to account id.</summary>
        public Dictionary<string, string> Sessions { get; set; } = new Dictionary<string, string>();
        /// <summary>Table name to rows by id (wedding tables only; reference tables come from the data files).</summary>
        public Dictionary<string, Dictionary<string, JObject>> Tables { get; set; } = new Dictionary<string, Dictionary<string, JObject>>();
        /// <summary>Invitation code to Invitation row id.</summary>
        public Dictionary<string, string> InvitationCodes { get; set; } = new Dictionary<string, string>();
        /// <summary>"installation|weddingId" to the updatedAt high-water mark of that installation's last pull.</summary>
        public Dictionary<string, string> PullMarks { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, JObject> Devices { get; set; } = new Dictionary<string, JObject>();
        public List<JObject> UsageLogs { get; set; } = new List<JObject>();
        public string BlobSecret { get; set; }
        public long LastStampTicks { get; set; }
    }

    internal class Store
    {
        public const string InvitationTable = "Invitation";

        /// <summary>Tables whose rows belong to one wedding (Wedding itself is scoped by its id).</summary>
        public static readonly string[] WeddingTables =
        {
            "Wedding", "WeddingPerson", "Task", "Vendor", "Note", "Payment", "Conversation", "ChatItem",
            "AccountConversation", "Invitation", "Activity", "GuestEvent", "GuestPartyPerson", "GuestFoodOption",
            "GuestGroup", "GuestParty", "GuestPerson", "BusinessLookupEventLog"
        };

        /// <summary>Reference tables, the same for everybody and readable without an account.</summary>
        public static readonly string[] ReferenceTables = { "Role", "VendorType", "Category" };

        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public readonly object Lock = new object();
        readonly string statePath;
        public StoreState State { get; }
        public SeedData Seed { get; }
        public Dictionary<string, List<JObject>> Reference { get; } = new Dictionary<string, List<JObject>>();

        public Store(string dataFolder, SeedData seed)
        {
            Seed = seed;
            statePath = Path.Combine(dataFolder, "state.json");
            State = File.Exists(statePath)
                ? JsonConvert.DeserializeObject<StoreState>(File.ReadAllText(statePath), JsonSettings)
                : new StoreState();
            State.BlobSecret ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            foreach (var table in WeddingTables)
            {
                if (!State.Tables.ContainsKey(table))
                {
                    State.Tables[table] = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    State.Tables[table] = new Dictionary<string, JObject>(State.Tables[table], StringComparer.OrdinalIgnoreCase);
                }
            }
            var loaded = Stamp();
            foreach (var (table, rows) in new[] { ("Role", seed.Roles), ("VendorType", seed.VendorTypes), ("Category", seed.Categories) })
            {
                Reference[table] = rows.Select(r =>
                {
                    var row = (JObject)r.DeepClone();
                    row["createdAt"] = loaded;
                    row["updatedAt"] = loaded;
                    row["version"] = "1";
                    row["deleted"] = false;
                    row["deletedAt"] = null;
                    return row;
                }).ToList();
            }
        }

        public void Save()
        {
            var tmp = statePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(State, Formatting.None, JsonSettings));
            File.Move(tmp, statePath, true);
        }

        /// <summary>
        /// A UTC time stamp in the form the client reads ("yyyy-MM-ddTHH:mm:ss.fffZ"), strictly increasing so that
        /// an incremental pull on updatedAt never misses a row.
        /// </summary>
        public string Stamp()
        {
            var ticks = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond * TimeSpan.TicksPerMillisecond;
            if (ticks <= State.LastStampTicks)
            {
                ticks = State.LastStampTicks + TimeSpan.TicksPerMillisecond;
            }
            State.LastStampTicks = ticks;
            return FormatDate(new DateTime(ticks, DateTimeKind.Utc));
        }

        public static string FormatDate(DateTimeOffset date) => date.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");

        public static string NewId() => Guid.NewGuid().ToString().ToUpperInvariant();

        public static string NewCode(int length)
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            return new string(Enumerable.Range(0, length).Select(_ => letters[RandomNumberGenerator.GetInt32(letters.Length)]).ToArray());
        }

        public static JObject Parse(string json) =>
            string.IsNullOrWhiteSpace(json) ? new JObject() : JsonConvert.DeserializeObject<JObject>(json, JsonSettings) ?? new JObject();

        // ---- accounts and sessions ----

        public Account AccountByEmail(string email) =>
            email == null ? null : State.Accounts.FirstOrDefault(a => string.Equals(a.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        public Account AccountById(string id) => State.Accounts.FirstOrDefault(a => a.Id == id);

        public Account AccountByToken(string token) =>
            token != null && State.Sessions.TryGetValue(token, out var id) ? AccountById(id) : null;

        public string NewSession(Account account)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            State.Sessions[token] = account.Id;
            return token;
        }

        // ---- rows ----

        /// <summary>Invitation rows carry PascalCase names (the client's Invitation class declares no JSON names).</summary>
        public static string WeddingKey(string table) => table == InvitationTable ? "WeddingId" : "weddingId";

        public static string Str(JObject row, string name) =>
            row?.GetValue(name, StringComparison.OrdinalIgnoreCase) is JValue v && v.Type != JTokenType.Null ? v.ToString() : null;

        public static bool Bool(JObject row, string name) =>
            row?.GetValue(name, StringComparison.OrdinalIgnoreCase) is JValue v && v.Type == JTokenType.Boolean && (bool)v;

        public static string WeddingOf(string table, JObject row) => table == "Wedding" ? Str(row, "id") : Str(row, WeddingKey(table));

        public static bool IsDeleted(JObject row) => Bool(row, "deleted");

        public Dictionary<string, JObject> Rows(string table) => State.Tables[table];

        public IEnumerable<JObject> Live(string table, string weddingId) =>
            Rows(table).Values.Where(r => !IsDeleted(r) && WeddingOf(table, r) == weddingId);

        public JObject Wedding(string weddingId) =>
            weddingId != null && Rows("Wedding").TryGetValue(weddingId, out var w) && !IsDeleted(w) ? w : null;

        /// <summary>The live WeddingPerson row of an account in a wedding, or null when the account is not a member.</summary>
        public JObject Member(Account account, string weddingId) =>
            account == null ? null : Live("WeddingPerson", weddingId).FirstOrDefault(p => Str(p, "accountId") == account.Id);

        public IEnumerable<string> WeddingsOf(Account account) =>
            Rows("WeddingPerson").Values.Where(p => !IsDeleted(p) && Str(p, "accountId") == account.Id)
                .Select(p => Str(p, "weddingId")).Where(id => Wedding(id) != null).Distinct();

        public static bool CanAccessPayments(JObject person) => Bool(person, "isWeddingOwner") || Bool(person, "canAccessPayments");

        /// <summary>Stamps the system columns and stores a new row (or replaces one with the same id).</summary>
        public JObject Insert(string table, JObject row)
        {
            var now = Stamp();
            row["id"] ??= NewId();
            if (row["id"].Type == JTokenType.Null)
            {
                row["id"] = NewId();
            }
            row["createdAt"] = now;
            row["updatedAt"] = now;
            row["version"] = "1";
            row["deleted"] = false;
            if (row["deletedAt"] == null)
            {
                row["deletedAt"] = null;
            }
            Rows(table)[Str(row, "id")] = row;
            return row;
        }

        /// <summary>Marks a row changed: new updatedAt and version.</summary>
        public void Touch(JObject row)
        {
            row["updatedAt"] = Stamp();
            // Version is a decimal counter here ("1", "2", …), while Azure Mobile Apps gives an
            // opaque row version.
            row["version"] = ((long.TryParse(Str(row, "version"), out var v) ? v : 0) + 1).ToString();
        }

        public void SoftDelete(JObject row)
        {
            row["deleted"] = true;
            if (row["deletedAt"] == null || row["deletedAt"].Type == JTokenType.Null)
            {
                row["deletedAt"] = Stamp();
            }
            Touch(row);
        }

        public string LastChange(string weddingId)
        {
            string last = null;
            foreach (var table in WeddingTables)
            {
                foreach (var row in Rows(table).Values.Where(r => WeddingOf(table, r) == weddingId))
                {
                    var u = Str(row, "updatedAt");
                    if (last == null || string.CompareOrdinal(u, last) > 0)
                    {
                        last = u;
                    }
                }
            }
            return last;
        }
    }
}

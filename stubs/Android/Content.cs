// Stand-in for Android.Content, Android.Net, Android.Database and Android.Provider (Mono.Android): intents, the
// content resolver and the contacts provider. The contacts provider answers queries (projection, selection with
// "?" arguments, sort order) from the device's contacts (DeviceData.Contacts), laid out in Android's own tables
// and columns; it needs the READ_CONTACTS permission, as on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.StandIn;

namespace Android.Content
{
    [Register("android/content/Intent", DoNotGenerateAcw = true)]
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>An intent for a component of this app (an activity or receiver class).</summary>
        public Intent(Context packageContext, Type type)
        {
            // The context is ignored and the class is kept as a Type, whereas Android builds a
            // ComponentName from the package and class.
            Component = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString => Data?.ToString();

        public string Type { get; private set; }

        public Type Component { get; }

        public Bundle Extras { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// Data is left as it is here, unlike Android, where setting the type clears any data set
        /// before.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        Intent Put(string name, object value)
        {
            (Extras ?? (Extras = new Bundle())).Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, long value) => Put(name, value);

        public Intent PutExtra(string name, int value) => Put(name, value);

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);

        /// <summary>Same action, data, type and component; extras do not count.</summary>
        public bool FilterEquals(Intent other) =>
            other != null && other.Action == Action && other.DataString == DataString && other.Type == Type && other.Component == Component;

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
                parts.Add("act=" + Action);
            if (Data != null)
                parts.Add("dat=" + Data);
            if (Type != null)
                parts.Add("typ=" + Type);
            if (Component != null)
                parts.Add("cmp=" + Component.FullName);
            if (Extras != null)
                parts.Add("extras=" + Extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>The device's content resolver: the contacts provider and files.</summary>
    [Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return ContactsProvider.Query(uri.ToString(), projection, selection, selectionArgs, sortOrder);
        }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            // Only file URIs open in this stub; Android also opens content and android.resource
            // URIs.
            if (uri.Scheme != "file")
                throw new FileNotFoundException("No content provider: " + uri);
            return File.OpenRead(uri.Path);
        }
    }
}

namespace Android.Net
{
    [Register("android/net/Uri", DoNotGenerateAcw = true)]
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                return colon > 0 ? text.Substring(0, colon) : null;
            }
        }

        /// <summary>
        /// For a relative string System.Uri throws here, whereas Android's getPath returns the
        /// path.
        /// </summary>
        public string Path => Scheme == "file" ? new System.Uri(text).LocalPath : new System.Uri(text).AbsolutePath;

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri u && u.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}

namespace Android.Database
{
    [Register("android/database/Cursor", "", "Android.Database.ICursorInvoker")]
    public interface ICursor : Java.IO.ICloseable
    {
        int Count { get; }

        int Position { get; }

        int ColumnCount { get; }

        bool IsAfterLast { get; }

        bool MoveToFirst();

        bool MoveToNext();

        bool MoveToPosition(int position);

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetColumnName(int columnIndex);

        string GetString(int columnIndex);

        int GetInt(int columnIndex);

        long GetLong(int columnIndex);

        bool IsNull(int columnIndex);
    }

    /// <summary>Rows of strings, as a provider answers them.</summary>
    internal sealed class TableCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<string[]> rows;

        public TableCursor(string[] columns, List<string[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public int Count => rows.Count;

        public int Position { get; private set; } = -1;

        public int ColumnCount => columns.Length;

        public bool IsAfterLast => Position >= rows.Count;

        public bool MoveToPosition(int position)
        {
            Position = Math.Max(-1, Math.Min(position, rows.Count));
            return Position >= 0 && Position < rows.Count;
        }

        public bool MoveToFirst() => MoveToPosition(0);

        public bool MoveToNext() => MoveToPosition(Position + 1);

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            var index = GetColumnIndex(columnName);
            if (index < 0)
                throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
            return index;
        }

        public string GetColumnName(int columnIndex) => columns[columnIndex];

        public string GetString(int columnIndex)
        {
            // Android throws CursorIndexOutOfBoundsException; this stub throws
            // InvalidOperationException with that name in its message.
            if (Position < 0 || Position >= rows.Count)
                throw new InvalidOperationException("CursorIndexOutOfBoundsException: index " + Position + ", size " + rows.Count);
            return rows[Position][columnIndex];
        }

        public int GetInt(int columnIndex) => int.TryParse(GetString(columnIndex), out var v) ? v : 0;

        public long GetLong(int columnIndex) => long.TryParse(GetString(columnIndex), out var v) ? v : 0;

        public bool IsNull(int columnIndex) => GetString(columnIndex) == null;

        /// <summary>
        /// Closing does nothing here, so the cursor stays readable, whereas Android's cursor throws
        /// once closed.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        const string Authority = "content://com.android.contacts";

        public static class Contacts
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/contacts");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string LookupKey = "lookup";
                public const string DisplayName = "display_name";
                public const string HasPhoneNumber = "has_phone_number";
            }
        }

        public static class Data
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string ContactId = "contact_id";
                public const string RawContactId = "raw_contact_id";
                public const string LookupKey = "lookup";
                public const string DisplayName = "display_name";
                public const string Mimetype = "mimetype";
                public const string Data1 = "data1";
            }
        }

        public static class DataColumns
        {
            public const string Mimetype = "mimetype";
        }

        public static class ContactsColumns
        {
            public const string LookupKey = "lookup";
            public const string DisplayName = "display_name";
            public const string HasPhoneNumber = "has_phone_number";
        }

        public static class CommonDataKinds
        {
            public static class StructuredName
            {
                public const string ContentItemType = "vnd.android.cursor.item/name";
                public const string DisplayName = "data1";
                public const string GivenName = "data2";
                public const string FamilyName = "data3";
                public const string Prefix = "data4";
                public const string MiddleName = "data5";
                public const string Suffix = "data6";
            }

            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data/phones");
                public const string Number = "data1";

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Type = "data2";
                    public const string Label = "data3";
                }
            }

            public static class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
                public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data/emails");
                public const string Address = "data1";

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Data = "data1";
                    public const string Type = "data2";
                    public const string Label = "data3";
                }
            }

            public static class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
                public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Authority + "/data/postals");
                public const string FormattedAddress = "data1";
                public const string Street = "data4";
                public const string Pobox = "data5";
                public const string Neighborhood = "data6";
                public const string City = "data7";
                public const string Region = "data8";
                public const string Postcode = "data9";
                public const string Country = "data10";

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Type = "data2";
                    public const string Label = "data3";
                }
            }
        }
    }

    /// <summary>The contacts provider over DeviceData.Contacts: tables "contacts" and "data".</summary>
    internal static class ContactsProvider
    {
        static readonly string[] ContactColumns = { "_id", "lookup", "display_name", "has_phone_number" };

        static readonly string[] DataColumns =
        {
            "_id", "contact_id", "raw_contact_id", "lookup", "display_name", "mimetype",
            "data1", "data2", "data3", "data4", "data5", "data6", "data7", "data8", "data9", "data10",
        };

        public static ICursor Query(string uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (!uri.StartsWith("content://com.android.contacts/"))
                throw new Java.Lang.IllegalArgumentException("Unknown URI " + uri);
            if (!DeviceData.IsGranted("android.permission.READ_CONTACTS"))
                throw new Java.Lang.SecurityException();

            var path = uri.Substring("content://com.android.contacts/".Length);
            var columns = path == "contacts" ? ContactColumns : DataColumns;
            var rows = path == "contacts" ? ContactRows() : DataRows(path);
            if (rows == null)
                throw new Java.Lang.IllegalArgumentException("Unknown URI " + uri);

            var matches = Where(columns, selection, selectionArgs);
            var selected = rows.Where(r => matches(r)).ToList();
            selected = Order(columns, selected, sortOrder);

            var shown = projection ?? columns;
            var indexes = shown.Select(c =>
            {
                var i = Array.IndexOf(columns, c);
                if (i < 0)
                    throw new Java.Lang.IllegalArgumentException("Invalid column " + c);
                return i;
            }).ToArray();
            return new TableCursor(shown, selected.Select(r => indexes.Select(i => r[i]).ToArray()).ToList());
        }

        static List<string[]> ContactRows()
        {
            return DeviceData.Contacts.Select((c, i) => new[]
            {
                (i + 1).ToString(), "lookup" + (i + 1), DisplayName(c), c.Phones.Count > 0 ? "1" : "0",
            }).ToList();
        }

        static string DisplayName(DeviceContact c) =>
            string.Join(" ", new[] { c.Prefix, c.FirstName, c.MiddleName, c.LastName, c.Suffix }.Where(p => !string.IsNullOrEmpty(p)));

        static List<string[]> DataRows(string path)
        {
            var rows = new List<string[]>();
            for (var i = 0; i < DeviceData.Contacts.Count; i++)
            {
                var c = DeviceData.Contacts[i];
                var id = (i + 1).ToString();
                string[] Row(string mimetype, params string[] data)
                {
                    var row = new string[DataColumns.Length];
                    row[0] = (rows.Count + 1).ToString();
                    row[1] = id;
                    row[2] = id;
                    row[3] = "lookup" + id;
                    row[4] = DisplayName(c);
                    row[5] = mimetype;
                    Array.Copy(data, 0, row, 6, data.Length);
                    return row;
                }

                rows.Add(Row(ContactsContract.CommonDataKinds.StructuredName.ContentItemType,
                    DisplayName(c), c.FirstName, c.LastName, c.Prefix, c.MiddleName, c.Suffix));
                // Types: phone 2 = mobile, email 1 = home, address 1 = home.
                foreach (var phone in c.Phones)
                    rows.Add(Row(ContactsContract.CommonDataKinds.Phone.ContentItemType, phone, "2"));
                foreach (var email in c.Emails)
                    rows.Add(Row(ContactsContract.CommonDataKinds.Email.ContentItemType, email, "1"));
                foreach (var a in c.Addresses)
                {
                    var formatted = string.Join(", ", new[] { a.Street, a.City, a.Region, a.PostalCode, a.Country }.Where(p => !string.IsNullOrEmpty(p)));
                    rows.Add(Row(ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType,
                        formatted, "1", null, a.Street, null, null, a.City, a.Region, a.PostalCode, a.Country));
                }
            }

            string only;
            switch (path)
            {
                case "data":
                    return rows;
                case "data/phones":
                    only = ContactsContract.CommonDataKinds.Phone.ContentItemType;
                    break;
                case "data/emails":
                    only = ContactsContract.CommonDataKinds.Email.ContentItemType;
                    break;
                case "data/postals":
                    only = ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType;
                    break;
                default:
                    return null;
            }
            return rows.Where(r => r[5] == only).ToList();
        }

        static readonly Regex Term = new Regex(
            @"^\s*(?:\w+\.)?(\w+)\s*(=|==|!=|<>|IS\s+NOT|IS|LIKE)\s*(\?|'(?:[^']|'')*'|-?\d+|NULL)\s*$", RegexOptions.IgnoreCase);

        /// <summary>A selection of terms "column op value" joined by AND and OR (AND binds first).</summary>
        static Func<string[], bool> Where(string[] columns, string selection, string[] args)
        {
            if (string.IsNullOrWhiteSpace(selection))
                return r => true;
            var next = 0;
            // Parentheses are dropped, so grouping is lost: "(a OR b) AND c" reads as "a OR (b AND
            // c)", unlike SQLite.
            var alternatives = Regex.Split(selection.Replace("(", " ").Replace(")", " "), @"\bOR\b", RegexOptions.IgnoreCase)
                .Select(alt => Regex.Split(alt, @"\bAND\b", RegexOptions.IgnoreCase).Select(t =>
                {
                    var m = Term.Match(t);
                    if (!m.Success)
                        throw new Java.Lang.IllegalArgumentException("Invalid selection: " + selection);
                    var column = Array.IndexOf(columns, m.Groups[1].Value);
                    if (column < 0)
                        throw new Java.Lang.IllegalArgumentException("no such column: " + m.Groups[1].Value);
                    var op = Regex.Replace(m.Groups[2].Value.ToUpperInvariant(), @"\s+", " ");
                    var raw = m.Groups[3].Value;
                    // Surplus selection arguments are ignored here; Android rejects more arguments
                    // than placeholders.
                    var value = raw == "?" ? args[next++] : raw.ToUpperInvariant() == "NULL" ? null
                        : raw.StartsWith("'") ? raw.Substring(1, raw.Length - 2).Replace("''", "'") : raw;
                    switch (op)
                    {
                        case "=":
                        case "==":
                        case "IS":
                            // "= NULL" matches null values here, whereas in SQLite "= NULL"
                            // matches no row.
                            return (Func<string[], bool>)(r => r[column] == value);
                        case "LIKE":
                            var pattern = "^" + Regex.Escape(value ?? "").Replace("%", ".*").Replace("_", ".") + "$";
                            return r => r[column] != null && Regex.IsMatch(r[column], pattern, RegexOptions.IgnoreCase);
                        default:
                            // "!= NULL" matches every non-null value here, whereas in SQLite it
                            // matches no row.
                            return r => r[column] != value;
                    }
                }).ToList()).ToList();
            return r => alternatives.Any(terms => terms.All(t => t(r)));
        }

        static List<string[]> Order(string[] columns, List<string[]> rows, string sortOrder)
        {
            if (string.IsNullOrWhiteSpace(sortOrder))
                return rows;
            IOrderedEnumerable<string[]> ordered = null;
            foreach (var key in sortOrder.Split(','))
            {
                var words = key.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var column = Array.IndexOf(columns, words[0].Split('.').Last());
                if (column < 0)
                    throw new Java.Lang.IllegalArgumentException("no such column: " + words[0]);
                var descending = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                // Values compare as ordinal strings, so ids sort "1", "10", "2"; SQLite sorts the
                // integer _id column numerically.
                Func<string[], string> by = r => r[column];
                ordered = ordered == null
                    ? (descending ? rows.OrderByDescending(by, StringComparer.Ordinal) : rows.OrderBy(by, StringComparer.Ordinal))
                    : (descending ? ordered.ThenByDescending(by, StringComparer.Ordinal) : ordered.ThenBy(by, StringComparer.Ordinal));
            }
            return ordered.ToList();
        }
    }
}

// Stand-in for the Azure Mobile Apps local store (Microsoft.WindowsAzure.MobileServices.SQLiteStore): a SQLite
// file in the app's data folder with one table per defined type (rows kept as JSON), the queue of local
// operations, and the last updatedAt each pull query has seen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    public class MobileServiceSQLiteStore
    {
        readonly object gate = new object();
        readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();
        readonly string connectionString;

        /// <summary>
        /// A relative path lies in the app's data folder (Android.App.Application.Context.FilesDir).
        /// </summary>
        public MobileServiceSQLiteStore(string fileName)
        {
            var path = Path.IsPathRooted(fileName)
                ? fileName
                : Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, fileName);
            connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
        }

        /// <summary>
        /// Defines the table named after T, with T's JSON members as its columns.
        /// </summary>
        public void DefineTable<T>()
        {
            tables[typeof(T).Name] = MobileServiceJson.Columns(typeof(T)).ToDictionary(c => c, c => c, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The operation being sent by a push, if any.
        /// </summary>
        internal long? Sending { get; set; }

        internal void Open()
        {
            Run(db =>
            {
                db.Execute("CREATE TABLE IF NOT EXISTS __operations (sequence INTEGER PRIMARY KEY AUTOINCREMENT, tableName TEXT NOT NULL, itemId TEXT NOT NULL, kind INTEGER NOT NULL, item TEXT, version INTEGER NOT NULL)");
                db.Execute("CREATE TABLE IF NOT EXISTS __config (key TEXT PRIMARY KEY, value TEXT)");
                foreach (var table in tables.Keys)
                {
                    db.Execute($"CREATE TABLE IF NOT EXISTS {Name(table)} (id TEXT PRIMARY KEY, item TEXT NOT NULL)");
                }
                return 0;
            });
        }

        internal JObject Lookup(string table, string id) => Run(db => Row(db, table, id));

        internal List<JObject> ReadAll(string table)
        {
            return Run(db => db.Query($"SELECT item FROM {Name(table)}").Select(r => (JObject)MobileServiceJson.Parse((string)r[0])).ToList());
        }

        /// <summary>
        /// Applies a local write and queues it, folding it into an operation already queued for the item:
        /// insert then update stays an insert, insert then delete leaves nothing (unless the insert is being
        /// sent: then a delete), update then delete becomes a delete, delete then insert becomes an update.
        /// </summary>
        internal void Write(string table, MobileServiceTableOperationKind kind, JObject item)
        {
            var id = (string)item["id"] ?? throw new ArgumentException("The item has no id.");
            Run(db =>
            {
                var queued = db.Query("SELECT sequence, kind FROM __operations WHERE tableName = $0 AND itemId = $1", table, id).FirstOrDefault();
                var queuedKind = queued == null ? (MobileServiceTableOperationKind?)null : (MobileServiceTableOperationKind)(long)queued[1];
                var newKind = kind;

                if (kind == MobileServiceTableOperationKind.Delete)
                {
                    db.Execute($"DELETE FROM {Name(table)} WHERE id = $0", id);
                    if (queuedKind == MobileServiceTableOperationKind.Insert && (long)queued[0] != Sending)
                    {
                        return db.Execute("DELETE FROM __operations WHERE sequence = $0", queued[0]);
                    }
                }
                else
                {
                    if (kind == MobileServiceTableOperationKind.Insert && Row(db, table, id) != null)
                    {
                        throw new InvalidOperationException($"An item with id '{id}' already exists in table '{table}'.");
                    }
                    db.Execute($"INSERT OR REPLACE INTO {Name(table)} (id, item) VALUES ($0, $1)", id, item.ToString(Formatting.None));
                    // A queued delete followed by an insert or update is folded into an update
                    // here, while the Azure sync context throws InvalidOperationException for any
                    // new operation on an item whose delete is still queued.
                    if (queuedKind == MobileServiceTableOperationKind.Delete)
                    {
                        newKind = MobileServiceTableOperationKind.Update;
                    }
                    else if (queuedKind != null)
                    {
                        newKind = queuedKind.Value;
                    }
                }

                var stored = newKind == MobileServiceTableOperationKind.Delete ? item.ToString(Formatting.None) : null;
                return queued == null
                    ? db.Execute("INSERT INTO __operations (tableName, itemId, kind, item, version) VALUES ($0, $1, $2, $3, 1)", table, id, (long)newKind, stored)
                    : db.Execute("UPDATE __operations SET kind = $1, item = $2, version = version + 1 WHERE sequence = $0", queued[0], (long)newKind, stored);
            });
        }

        /// <summary>
        /// Stores pulled rows (only the table's columns, over the local row), or removes those marked deleted.
        /// Items with a queued operation keep their local state.
        /// </summary>
        internal void Merge(string table, IEnumerable<JObject> rows)
        {
            Run(db =>
            {
                foreach (var row in rows)
                {
                    var id = (string)row["id"];
                    if (id == null || db.Query("SELECT 1 FROM __operations WHERE tableName = $0 AND itemId = $1", table, id).Any())
                    {
                        continue;
                    }
                    if ((bool?)row["deleted"] == true)
                    {
                        db.Execute($"DELETE FROM {Name(table)} WHERE id = $0", id);
                    }
                    else
                    {
                        Save(db, table, row);
                    }
                }
                return 0;
            });
        }

        internal List<MobileServiceTableOperation> ReadOperations(string table)
        {
            return Run(db =>
            {
                var operations = db.Query("SELECT sequence, tableName, itemId, kind, item, version FROM __operations WHERE $0 IS NULL OR tableName = $0 ORDER BY sequence", table)
                    .Select(r => new MobileServiceTableOperation
                    {
                        Sequence = (long)r[0],
                        TableName = (string)r[1],
                        ItemId = (string)r[2],
                        Kind = (MobileServiceTableOperationKind)(long)r[3],
                        Item = r[4] is string item ? (JObject)MobileServiceJson.Parse(item) : null,
                        Version = (long)r[5]
                    })
                    .ToList();

                foreach (var operation in operations.Where(o => o.Kind != MobileServiceTableOperationKind.Delete))
                {
                    operation.Item = Row(db, operation.TableName, operation.ItemId);
                }
                return operations;
            });
        }

        internal long CountOperations(string table)
        {
            return Run(db => (long)db.Query("SELECT COUNT(*) FROM __operations WHERE $0 IS NULL OR tableName = $0", table)[0][0]);
        }

        /// <summary>
        /// After a successful send: the operation leaves the queue and the server's copy is stored, unless the
        /// item changed meanwhile (then an insert that reached the server goes on as an update).
        /// </summary>
        internal void CompleteOperation(MobileServiceTableOperation operation, JObject result)
        {
            Run(db =>
            {
                if (db.Execute("DELETE FROM __operations WHERE sequence = $0 AND version = $1", operation.Sequence, operation.Version) == 0)
                {
                    return db.Execute("UPDATE __operations SET kind = $1 WHERE sequence = $0 AND kind = $2",
                        operation.Sequence, (long)MobileServiceTableOperationKind.Update, (long)MobileServiceTableOperationKind.Insert);
                }
                if (result != null && operation.Kind != MobileServiceTableOperationKind.Delete)
                {
                    Save(db, operation.TableName, result);
                }
                return 0;
            });
        }

        internal void CancelOperation(MobileServiceTableOperation operation, JObject item)
        {
            Run(db =>
            {
                db.Execute("DELETE FROM __operations WHERE sequence = $0", operation.Sequence);
                if (item != null)
                {
                    Save(db, operation.TableName, item);
                }
                return 0;
            });
        }

        internal void UpdateOperation(MobileServiceTableOperation operation, JObject item)
        {
            if (item == null)
            {
                return;
            }
            Run(db =>
            {
                if (operation.Kind == MobileServiceTableOperationKind.Delete)
                {
                    return db.Execute("UPDATE __operations SET item = $1, version = version + 1 WHERE sequence = $0", operation.Sequence, item.ToString(Formatting.None));
                }
                Save(db, operation.TableName, item);
                return db.Execute("UPDATE __operations SET version = version + 1 WHERE sequence = $0", operation.Sequence);
            });
        }

        /// <summary>
        /// Removes the given rows (all when ids is null) and forgets every pull position of the table.
        /// </summary>
        internal void Purge(string table, IList<string> ids, bool force)
        {
            Run(db =>
            {
                var queued = db.Query("SELECT sequence, itemId FROM __operations WHERE tableName = $0", table)
                    .Where(r => ids == null || ids.Contains((string)r[1]))
                    .ToList();
                if (queued.Count > 0 && !force)
                {
                    throw new InvalidOperationException($"The table '{table}' has operations waiting to be pushed; push first or purge with force.");
                }
                foreach (var operation in queued)
                {
                    db.Execute("DELETE FROM __operations WHERE sequence = $0", operation[0]);
                }

                if (ids == null)
                {
                    db.Execute($"DELETE FROM {Name(table)}");
                }
                else
                {
                    foreach (var id in ids)
                    {
                        db.Execute($"DELETE FROM {Name(table)} WHERE id = $0", id);
                    }
                }
                return db.Execute("DELETE FROM __config WHERE substr(key, 1, length($0)) = $0", "deltaToken|" + table + "|");
            });
        }

        internal string GetSetting(string key)
        {
            return Run(db => (string)db.Query("SELECT value FROM __config WHERE key = $0", key).FirstOrDefault()?[0]);
        }

        internal void SetSetting(string key, string value)
        {
            Run(db => db.Execute("INSERT OR REPLACE INTO __config (key, value) VALUES ($0, $1)", key, value));
        }

        /// <summary>
        /// Writes the table's columns of item over the local row, under the names the type declares.
        /// </summary>
        void Save(Db db, string table, JObject item)
        {
            var columns = Columns(table);
            var id = (string)item["id"];
            var row = Row(db, table, id) ?? new JObject();
            foreach (var property in item.Properties())
            {
                if (columns.TryGetValue(property.Name, out var name))
                {
                    row[name] = property.Value;
                }
            }
            db.Execute($"INSERT OR REPLACE INTO {Name(table)} (id, item) VALUES ($0, $1)", id, row.ToString(Formatting.None));
        }

        JObject Row(Db db, string table, string id)
        {
            return db.Query($"SELECT item FROM {Name(table)} WHERE id = $0", id).FirstOrDefault()?[0] is string item
                ? (JObject)MobileServiceJson.Parse(item)
                : null;
        }

        Dictionary<string, string> Columns(string table)
        {
            return tables.TryGetValue(table, out var columns)
                ? columns
                : throw new InvalidOperationException($"Table '{table}' is not defined in this store.");
        }

        string Name(string table)
        {
            Columns(table);
            return "\"" + table + "\"";
        }

        T Run<T>(Func<Db, T> work)
        {
            lock (gate)
            {
                using (var db = new Db(connectionString))
                {
                    var result = work(db);
                    db.Commit();
                    return result;
                }
            }
        }

        /// <summary>
        /// One connection and transaction; values always go in as parameters $0, $1, ...
        /// </summary>
        sealed class Db : IDisposable
        {
            readonly SqliteConnection connection;
            readonly SqliteTransaction transaction;

            public Db(string connectionString)
            {
                connection = new SqliteConnection(connectionString);
                connection.Open();
                transaction = connection.BeginTransaction();
            }

            public int Execute(string sql, params object[] values)
            {
                using (var command = Command(sql, values))
                {
                    return command.ExecuteNonQuery();
                }
            }

            public List<object[]> Query(string sql, params object[] values)
            {
                var rows = new List<object[]>();
                using (var command = Command(sql, values))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                    }
                }
                return rows;
            }

            public void Commit() => transaction.Commit();

            public void Dispose()
            {
                transaction.Dispose();
                connection.Dispose();
            }

            SqliteCommand Command(string sql, object[] values)
            {
                var command = connection.CreateCommand();
                command.Transaction = transaction;
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("$" + i, values[i] ?? DBNull.Value);
                }
                return command;
            }
        }
    }
}

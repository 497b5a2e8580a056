// Stand-in for the Azure Mobile Apps offline sync (Microsoft.WindowsAzure.MobileServices.Sync): the sync
// context with its queue of local writes, sync tables and their in-memory queries, incremental pull on
// updatedAt, purge, and push through a MobileServiceSyncHandler with its error surface.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
    public class MobileServiceSyncContext
    {
        internal const int PageSize = 50;
        static readonly DateTimeOffset Epoch = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero);

        readonly MobileServiceClient client;
        readonly SemaphoreSlim pushLock = new SemaphoreSlim(1, 1);
        MobileServiceSQLiteStore store;
        MobileServiceSyncHandler handler;
        Task initializing;

        internal MobileServiceSyncContext(MobileServiceClient client)
        {
            this.client = client;
        }

        public bool IsInitialized => store != null;

        /// <summary>
        /// Operations queued locally and not yet pushed, over all tables.
        /// </summary>
        public long PendingOperations => store?.CountOperations(null) ?? 0;

        public Task InitializeAsync(MobileServiceSQLiteStore store) => InitializeAsync(store, new MobileServiceSyncHandler());

        /// <summary>
        /// May be called again with a new store (after a purge of everything); the new store replaces the old.
        /// </summary>
        public Task InitializeAsync(MobileServiceSQLiteStore store, MobileServiceSyncHandler handler)
        {
            return initializing = Task.Run(() =>
            {
                store.Open();
                this.handler = handler ?? new MobileServiceSyncHandler();
                this.store = store;
            });
        }

        /// <summary>The store; an operation that comes while the context is being initialized waits for it.</summary>
        internal MobileServiceSQLiteStore Store
        {
            get
            {
                initializing?.Wait();
                return store ?? throw new InvalidOperationException("The sync context is not initialized.");
            }
        }

        internal MobileServiceClient Client => client;

        public Task PushAsync() => PushAsync(null, CancellationToken.None);

        /// <summary>
        /// Sends the queued operations (of one table, or all when tableName is null) in the order they were
        /// queued. Failures with a server reply become errors for OnPushCompleteAsync; others stop the push.
        /// Throws MobileServicePushFailedException when the push stopped or errors were left unhandled.
        /// </summary>
        internal async Task PushAsync(string tableName, CancellationToken cancellationToken)
        {
            var store = Store;
            var handler = this.handler;

            await pushLock.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                var errors = new List<MobileServiceTableOperationError>();
                Exception stopped = null;

                foreach (var operation in store.ReadOperations(tableName))
                {
                    operation.Client = client;
                    store.Sending = operation.Sequence;
                    try
                    {
                        var result = await handler.ExecuteTableOperationAsync(operation).ConfigureAwait(false);
                        store.CompleteOperation(operation, result);
                    }
                    catch (MobileServiceInvalidOperationException ex)
                    {
                        errors.Add(new MobileServiceTableOperationError(store, operation, ex.Response?.StatusCode, ex.Value as JObject));
                    }
                    catch (Exception ex)
                    {
                        stopped = ex;
                        break;
                    }
                    finally
                    {
                        store.Sending = null;
                    }
                }

                var pushResult = new MobileServicePushCompletionResult(errors);
                await handler.OnPushCompleteAsync(pushResult).ConfigureAwait(false);

                if (stopped != null || errors.Any(e => !e.Handled))
                {
                    throw new MobileServicePushFailedException(pushResult, stopped);
                }
            }
            finally
            {
                pushLock.Release();
            }
        }

        /// <summary>
        /// Pushes the table's pending operations, then reads GET /tables/{table} page by page from the last
        /// updatedAt seen for queryId (from the start when queryId is null, and then nothing is remembered).
        /// Rows matching keep are stored, or removed when the server marks them "deleted": true; rows with
        /// local changes still queued are left alone.
        /// </summary>
        internal async Task PullAsync(string tableName, string queryId, Func<JObject, bool> keep, CancellationToken cancellationToken)
        {
            var store = Store;
            if (store.CountOperations(tableName) > 0)
            {
                await PushAsync(tableName, cancellationToken).ConfigureAwait(false);
            }

            var key = "deltaToken|" + tableName + "|" + queryId;
            var since = queryId != null && store.GetSetting(key) is string saved ? MobileServiceJson.ReadDate(saved).Value : Epoch;
            var skip = 0;

            while (true)
            {
                var filter = "(updatedAt ge datetimeoffset'" + MobileServiceJson.FormatDate(since) + "')";
                var uri = "tables/" + Uri.EscapeDataString(tableName) + "?$filter=" + Uri.EscapeDataString(filter)
                    + "&$orderby=updatedAt&$skip=" + skip + "&$top=" + PageSize + "&__includeDeleted=true";

                var reply = await client.SendAsync(HttpMethod.Get, uri, null, cancellationToken).ConfigureAwait(false);
                var rows = (reply as JArray ?? (reply as JObject)?["results"] as JArray ?? new JArray()).OfType<JObject>().ToList();

                store.Merge(tableName, rows.Where(keep));

                // Timestamps are compared at the millisecond the filter carries. Rows at the newest one are
                // skipped by count when the filter moves up to it, so each page starts after the last row seen.
                var newest = since;
                var atNewest = 0;
                foreach (var row in rows)
                {
                    var updatedAt = MobileServiceJson.ReadDate(row["updatedAt"]);
                    if (updatedAt == null)
                    {
                        continue;
                    }
                    var at = new DateTimeOffset(updatedAt.Value.UtcTicks - updatedAt.Value.UtcTicks % TimeSpan.TicksPerMillisecond, TimeSpan.Zero);
                    if (at > newest)
                    {
                        newest = at;
                        atNewest = 1;
                    }
                    else if (at == newest)
                    {
                        atNewest++;
                    }
                }

                if (newest > since)
                {
                    since = newest;
                    skip = atNewest;
                }
                else
                {
                    skip += rows.Count;
                }

                if (queryId != null)
                {
                    store.SetSetting(key, MobileServiceJson.FormatDate(since));
                }
                if (rows.Count < PageSize)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A table of the local store. Reads and queries run over the local rows; writes change the local row and
    /// queue an operation for the next push.
    /// </summary>
    public interface IMobileServiceSyncTable<T> : IMobileServiceTableQuery<T>
    {
        string TableName { get; }

        IMobileServiceTableQuery<T> CreateQuery();

        Task<T> LookupAsync(string id);

        Task InsertAsync(T instance);

        Task UpdateAsync(T instance);

        Task DeleteAsync(T instance);

        Task PullAsync(string queryId, IMobileServiceTableQuery<T> query, CancellationToken cancellationToken = default);

        Task PurgeAsync(bool force = false);

        Task PurgeAsync(string queryId, IMobileServiceTableQuery<T> query, bool force = false, CancellationToken cancellationToken = default);
    }

    sealed class MobileServiceSyncTable<T> : IMobileServiceSyncTable<T>
    {
        readonly MobileServiceSyncContext context;

        public MobileServiceSyncTable(MobileServiceSyncContext context)
        {
            this.context = context;
        }

        public string TableName => typeof(T).Name;

        internal List<JObject> ReadRows() => context.Store.ReadAll(TableName);

        public IMobileServiceTableQuery<T> CreateQuery() => new MobileServiceTableQuery<T>(this, rows => rows);

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate) => CreateQuery().Where(predicate);

        public IMobileServiceTableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector) => CreateQuery().OrderBy(keySelector);

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector) => CreateQuery().OrderByDescending(keySelector);

        public IMobileServiceTableQuery<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector) => CreateQuery().ThenBy(keySelector);

        public IMobileServiceTableQuery<T> Skip(int count) => CreateQuery().Skip(count);

        public IMobileServiceTableQuery<T> Take(int count) => CreateQuery().Take(count);

        public Task<List<T>> ToListAsync() => CreateQuery().ToListAsync();

        public Task<IEnumerable<T>> ToEnumerableAsync() => CreateQuery().ToEnumerableAsync();

        public Task<T> LookupAsync(string id)
        {
            return Task.Run(() => MobileServiceJson.ToObject<T>(context.Store.Lookup(TableName, id)));
        }

        /// <summary>
        /// An item without id gets a new GUID, written back to the instance.
        /// </summary>
        public Task InsertAsync(T instance)
        {
            return Task.Run(() =>
            {
                var item = MobileServiceJson.ToJObject(instance);
                if (item["id"] == null || item["id"].Type == JTokenType.Null)
                {
                    var id = Guid.NewGuid().ToString();
                    item["id"] = id;
                    MobileServiceJson.SetId(instance, id);
                }
                context.Store.Write(TableName, MobileServiceTableOperationKind.Insert, item);
            });
        }

        public Task UpdateAsync(T instance)
        {
            return Task.Run(() => context.Store.Write(TableName, MobileServiceTableOperationKind.Update, MobileServiceJson.ToJObject(instance)));
        }

        public Task DeleteAsync(T instance)
        {
            return Task.Run(() => context.Store.Write(TableName, MobileServiceTableOperationKind.Delete, MobileServiceJson.ToJObject(instance)));
        }

        /// <summary>
        /// The query's Where clauses choose which pulled rows are kept; the server is asked for all rows.
        /// </summary>
        public Task PullAsync(string queryId, IMobileServiceTableQuery<T> query, CancellationToken cancellationToken = default)
        {
            return context.PullAsync(TableName, queryId, Matches(query), cancellationToken);
        }

        public Task PurgeAsync(bool force = false)
        {
            return Task.Run(() => context.Store.Purge(TableName, null, force));
        }

        /// <summary>
        /// Removes the local rows that match the query. Without force, rows with queued operations make it
        /// throw; with force, their operations are dropped too. Every pull of the table then starts afresh.
        /// </summary>
        public Task PurgeAsync(string queryId, IMobileServiceTableQuery<T> query, bool force = false, CancellationToken cancellationToken = default)
        {
            var matches = Matches(query);
            return Task.Run(() => context.Store.Purge(TableName, ReadRows().Where(matches).Select(r => (string)r["id"]).ToList(), force), cancellationToken);
        }

        Func<JObject, bool> Matches(IMobileServiceTableQuery<T> query)
        {
            if (!(query is MobileServiceTableQuery<T> tableQuery))
            {
                return row => true;
            }
            return row => tableQuery.Apply(new[] { MobileServiceJson.ToObject<T>(row) }).Any();
        }
    }

    /// <summary>
    /// Kinds of queued operations, pushed as POST, PATCH /{id} and DELETE /{id}.
    /// </summary>
    public enum MobileServiceTableOperationKind
    {
        Insert,
        Update,
        Delete
    }

    public interface IMobileServiceTableOperation
    {
        MobileServiceTableOperationKind Kind { get; }

        string TableName { get; }

        string ItemId { get; }

        /// <summary>
        /// The local item (for a delete, the item as it was deleted).
        /// </summary>
        JObject Item { get; set; }

        /// <summary>
        /// Sends the operation; gives the server's copy of the item, or null for a delete.
        /// </summary>
        Task<JObject> ExecuteAsync();
    }

    sealed class MobileServiceTableOperation : IMobileServiceTableOperation
    {
        public long Sequence { get; set; }

        public long Version { get; set; }

        public MobileServiceTableOperationKind Kind { get; set; }

        public string TableName { get; set; }

        public string ItemId { get; set; }

        public JObject Item { get; set; }

        public MobileServiceClient Client { get; set; }

        public async Task<JObject> ExecuteAsync()
        {
            var path = "tables/" + Uri.EscapeDataString(TableName);
            var body = (JObject)Item?.DeepClone();
            body?.Remove("updatedAt");

            switch (Kind)
            {
                case MobileServiceTableOperationKind.Insert:
                    return await Client.SendAsync(HttpMethod.Post, path, MobileServiceJson.Serialize(body), CancellationToken.None).ConfigureAwait(false) as JObject;
                case MobileServiceTableOperationKind.Update:
                    return await Client.SendAsync(new HttpMethod("PATCH"), path + "/" + Uri.EscapeDataString(ItemId), MobileServiceJson.Serialize(body), CancellationToken.None).ConfigureAwait(false) as JObject;
                default:
                    await Client.SendAsync(HttpMethod.Delete, path + "/" + Uri.EscapeDataString(ItemId), null, CancellationToken.None).ConfigureAwait(false);
                    return null;
            }
        }
    }

    /// <summary>
    /// Sends each queued operation and learns how the push went. A null result without an exception counts as
    /// success: the operation leaves the queue.
    /// </summary>
    public class MobileServiceSyncHandler
    {
        public virtual Task<JObject> ExecuteTableOperationAsync(IMobileServiceTableOperation operation) => operation.ExecuteAsync();

        public virtual Task OnPushCompleteAsync(MobileServicePushCompletionResult result) => Task.CompletedTask;
    }

    public class MobileServicePushCompletionResult
    {
        internal MobileServicePushCompletionResult(List<MobileServiceTableOperationError> errors)
        {
            Errors = errors;
        }

        public IReadOnlyList<MobileServiceTableOperationError> Errors { get; }
    }

    /// <summary>
    /// An operation the server refused. Its operation stays queued unless it is cancelled.
    /// </summary>
    public class MobileServiceTableOperationError
    {
        readonly MobileServiceSQLiteStore store;
        readonly MobileServiceTableOperation operation;

        internal MobileServiceTableOperationError(MobileServiceSQLiteStore store, MobileServiceTableOperation operation, HttpStatusCode? status, JObject result)
        {
            this.store = store;
            this.operation = operation;
            Status = status;
            Result = result;
        }

        public HttpStatusCode? Status { get; }

        /// <summary>
        /// The local copy of the item.
        /// </summary>
        public JObject Item => operation.Item;

        /// <summary>
        /// The server's reply body (its copy of the item on a conflict), or null.
        /// </summary>
        public JObject Result { get; }

        public bool Handled { get; set; }

        /// <summary>
        /// Drops the operation and stores item as the local row.
        /// </summary>
        public Task CancelAndUpdateItemAsync(JObject item)
        {
            return Task.Run(() =>
            {
                store.CancelOperation(operation, item);
                Handled = true;
            });
        }

        /// <summary>
        /// Keeps the operation queued with item as its content (and the local row), to be sent again.
        /// </summary>
        public Task UpdateOperationAsync(JObject item)
        {
            return Task.Run(() =>
            {
                store.UpdateOperation(operation, item);
                Handled = true;
            });
        }
    }

    public class MobileServicePushFailedException : InvalidOperationException
    {
        public MobileServicePushFailedException(MobileServicePushCompletionResult pushResult, Exception innerException)
            : base("Push operation has failed.", innerException)
        {
            PushResult = pushResult;
        }

        public MobileServicePushCompletionResult PushResult { get; }
    }
}

namespace Microsoft.WindowsAzure.MobileServices
{
    /// <summary>
    /// A query over the local rows of a sync table; each step gives a new query, so steps chain.
    /// </summary>
    public interface IMobileServiceTableQuery<T>
    {
        IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate);

        IMobileServiceTableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector);

        IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);

        IMobileServiceTableQuery<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector);

        IMobileServiceTableQuery<T> Skip(int count);

        IMobileServiceTableQuery<T> Take(int count);

        Task<List<T>> ToListAsync();

        Task<IEnumerable<T>> ToEnumerableAsync();
    }

    sealed class MobileServiceTableQuery<T> : IMobileServiceTableQuery<T>
    {
        readonly Sync.MobileServiceSyncTable<T> table;

        internal MobileServiceTableQuery(Sync.MobileServiceSyncTable<T> table, Func<IEnumerable<T>, IEnumerable<T>> apply)
        {
            this.table = table;
            Apply = apply;
        }

        internal Func<IEnumerable<T>, IEnumerable<T>> Apply { get; }

        IMobileServiceTableQuery<T> Then(Func<IEnumerable<T>, IEnumerable<T>> step)
        {
            var apply = Apply;
            return new MobileServiceTableQuery<T>(table, rows => step(apply(rows)));
        }

        public IMobileServiceTableQuery<T> Where(Expression<Func<T, bool>> predicate)
        {
            var test = predicate.Compile();
            return Then(rows => rows.Where(test));
        }

        public IMobileServiceTableQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var key = keySelector.Compile();
            return Then(rows => rows.OrderBy(key));
        }

        public IMobileServiceTableQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var key = keySelector.Compile();
            return Then(rows => rows.OrderByDescending(key));
        }

        public IMobileServiceTableQuery<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var key = keySelector.Compile();
            return Then(rows => ((IOrderedEnumerable<T>)rows).ThenBy(key));
        }

        public IMobileServiceTableQuery<T> Skip(int count) => Then(rows => rows.Skip(count));

        public IMobileServiceTableQuery<T> Take(int count) => Then(rows => rows.Take(count));

        public Task<List<T>> ToListAsync()
        {
            return Task.Run(() => Apply(table.ReadRows().Select(MobileServiceJson.ToObject<T>)).ToList());
        }

        public async Task<IEnumerable<T>> ToEnumerableAsync() => await ToListAsync().ConfigureAwait(false);
    }
}

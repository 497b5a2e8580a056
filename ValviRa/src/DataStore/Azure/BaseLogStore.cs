using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using ValviRa.DataStore.Abstractions;
using ValviRa.Services;

namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// An append-only table of a local store: entries are added, read all at once and dropped
    /// after they have been sent.
    /// </summary>
    public abstract class BaseLogStore<T> : IBaseLogStore<T>
    {
        protected abstract string Identifier { get; }

        /// <summary>
        /// The client whose local store holds the table.
        /// </summary>
        protected virtual MobileServiceClient Client => MobileService.MobileServiceClient;

        protected IMobileServiceSyncTable<T> Table => Client.GetSyncTable<T>();

        public async Task<bool> InsertAsync(T item)
        {
            await Table.InsertAsync(item).ConfigureAwait(false);
            return true;
        }

        public async Task<IEnumerable<T>> GetItemsAsync()
        {
            return await Table.ToEnumerableAsync().ConfigureAwait(false);
        }

        public async Task<bool> DropTableAsync()
        {
            await Table.PurgeAsync(Identifier, Table.CreateQuery(), true, CancellationToken.None).ConfigureAwait(false);
            return true;
        }
    }
}

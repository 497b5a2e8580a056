using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FormsToolkit;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;
using Xamarin.Forms;

namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// A store of one table of the local offline store. Writes go to the local table and reach the
    /// backend with the next push; a sync pushes and then pulls the rows changed since the last
    /// pull, which Identifier names on the device. After each pull it announces "{Identifier}_list_changed",
    /// so the pages showing the table reload.
    /// </summary>
    public abstract class BaseStore<T> : IBaseStore<T>, ISyncingStore where T : BaseDataObject
    {
        /// <summary>
        /// The store's name: the table name, and the query id of its pulls.
        /// </summary>
        protected abstract string Identifier { get; }

        IStoreManager storeManager;
        protected IStoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<IStoreManager>());

        protected IMobileServiceSyncTable<T> Table => MobileService.MobileServiceClient.GetSyncTable<T>();

        /// <summary>
        /// Sets up the local store on first use.
        /// </summary>
        protected async Task InitializeStore()
        {
            if (!StoreManager.IsInitialized)
            {
                await StoreManager.InitializeAsync().ConfigureAwait(false);
            }
        }

        public virtual async Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false)
        {
            await InitializeStore().ConfigureAwait(false);
            if (forceRefresh)
            {
                await SyncAsync(true).ConfigureAwait(false);
            }

            return await Table.ToEnumerableAsync().ConfigureAwait(false);
        }

        public virtual async Task<T> GetItemAsync(string id, bool forceRefresh = false)
        {
            await InitializeStore().ConfigureAwait(false);
            if (forceRefresh)
            {
                await SyncAsync(true).ConfigureAwait(false);
            }

            return await Table.LookupAsync(id).ConfigureAwait(false);
        }

        public virtual async Task<bool> InsertAsync(T item)
        {
            await InitializeStore().ConfigureAwait(false);
            await Table.InsertAsync(item).ConfigureAwait(false);
            return true;
        }

        public virtual async Task<bool> UpdateAsync(T item)
        {
            await InitializeStore().ConfigureAwait(false);
            await Table.UpdateAsync(item).ConfigureAwait(false);
            return true;
        }

        public virtual async Task<bool> RemoveAsync(T item)
        {
            await InitializeStore().ConfigureAwait(false);
            await Table.DeleteAsync(item).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Pushes every pending local change, then pulls this table. False when either fails, for
        /// example offline; the local rows stay as they are.
        /// </summary>
        public virtual async Task<bool> SyncAsync(bool force = false)
        {
            try
            {
                await InitializeStore().ConfigureAwait(false);
                await MobileService.MobileServiceClient.SyncContext.PushAsync().ConfigureAwait(false);
                await Table.PullAsync(Identifier, Table.CreateQuery()).ConfigureAwait(false);
                MessagingService.Current.SendMessage(Identifier + MessageKeys.ListChanged);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Pulls the rows of this table changed since its last pull.
        /// </summary>
        public virtual async Task<bool> PullLatestAsync(bool force = false)
        {
            try
            {
                await InitializeStore().ConfigureAwait(false);
                await Table.PullAsync(Identifier, Table.CreateQuery()).ConfigureAwait(false);
                MessagingService.Current.SendMessage(Identifier + MessageKeys.ListChanged);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties the local table, dropping its unsent changes, and forgets its last pull, so the
        /// next pull fetches every row again.
        /// </summary>
        public virtual async Task<bool> DropTableAsync()
        {
            await InitializeStore().ConfigureAwait(false);
            await Table.PurgeAsync(Identifier, Table.CreateQuery(), true, CancellationToken.None).ConfigureAwait(false);
            return true;
        }
    }
}

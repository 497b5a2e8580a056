using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// Common contract for local stores of one entity type backed by the server.
    /// </summary>
    public interface IBaseStore<T>
    {
        /// <summary>
        /// forceRefresh asks for fresh server data instead of the cached local copy.
        /// </summary>
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);

        Task<T> GetItemAsync(string id, bool forceRefresh = false);

        Task<bool> InsertAsync(T item);

        Task<bool> UpdateAsync(T item);

        Task<bool> RemoveAsync(T item);

        Task<bool> SyncAsync(bool force = false);

        /// <summary>
        /// Pull only the latest data for this store on application start.
        /// This is expected to be a very lightweight call.
        /// </summary>
        /// <param name="force">if true, will always call the server</param>
        Task<bool> PullLatestAsync(bool force = false);

        /// <summary>
        /// Clears the local table, e.g. on logout; the result reports success.
        /// </summary>
        Task<bool> DropTableAsync();
    }
}

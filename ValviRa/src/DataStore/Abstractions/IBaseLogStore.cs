/*
 * Log store contract limited to inserting items, reading them all and dropping the table, with no
 * update, remove or sync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValviRa.DataStore.Abstractions
{
    public interface IBaseLogStore<T>
    {
        Task<bool> InsertAsync(T item);

        Task<IEnumerable<T>> GetItemsAsync();

        Task<bool> DropTableAsync();
    }
}

/*
 * Activity store that adds a newest-first listing; its optional sync flag defaults to false when
 * omitted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;

namespace ValviRa.DataStore.Abstractions
{
    public interface IActivityStore : IBaseStore<Activity>
    {
        Task<List<Activity>> GetItemsNewestFirstAsync(bool sync = false);
    }
}

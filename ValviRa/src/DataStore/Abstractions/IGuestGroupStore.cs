/*
 * Guest group store that can list, and also delete in one call, all groups belonging to a guest
 * event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IGuestGroupStore : IBaseStore<GuestGroup>
    {
        Task<List<GuestGroup>> GetItemsForGuestEventAsync(GuestEvent guestEvent);

        Task<bool> DeleteItemsForGuestEventAsync(GuestEvent guestEvent);
    }
}

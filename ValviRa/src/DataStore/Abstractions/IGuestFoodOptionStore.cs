/*
 * Guest food option store that can list, and also delete in one call, all options belonging to a
 * guest event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IGuestFoodOptionStore : IBaseStore<GuestFoodOption>
    {
        Task<List<GuestFoodOption>> GetItemsForGuestEventAsync(GuestEvent guestEvent);

        Task<bool> DeleteItemsForGuestEventAsync(GuestEvent guestEvent);
    }
}

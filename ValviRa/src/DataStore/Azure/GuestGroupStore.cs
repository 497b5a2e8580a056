using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(GuestGroupStore))]
namespace ValviRa.DataStore.Azure
{
    public class GuestGroupStore : BaseStore<GuestGroup>, IGuestGroupStore
    {
        protected override string Identifier => "GuestGroup";

        /// <summary>
        /// Sorted by name. A null event gives an empty list with no query.
        /// </summary>
        public async Task<List<GuestGroup>> GetItemsForGuestEventAsync(GuestEvent guestEvent)
        {
            return guestEvent == null
                ? new List<GuestGroup>()
                : await Table.Where(x => x.GuestEventId == guestEvent.Id)
                    .OrderBy(x => x.Name)
                    .ToListAsync()
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Removes the event's groups one at a time, and a null event removes nothing. A failing
        /// removal throws and stops the loop, with earlier removals kept. Otherwise this always
        /// returns true.
        /// </summary>
        public async Task<bool> DeleteItemsForGuestEventAsync(GuestEvent guestEvent)
        {
            foreach (var item in await GetItemsForGuestEventAsync(guestEvent))
            {
                await RemoveAsync(item).ConfigureAwait(false);
            }

            return true;
        }
    }
}

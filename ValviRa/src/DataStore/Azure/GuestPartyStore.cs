/*
 * Reads guest parties from the table behind BaseStore, filtered by the event, group or person they
 * belong to. Three queries filter the table directly on a foreign key. The person lookup goes
 * through GuestPartyPersonStore link records and then loads each party by its id. The class
 * registers itself with the Xamarin.Forms DependencyService, so callers get it through
 * IGuestPartyStore.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.GuestPartyStore))]
namespace ValviRa.DataStore.Azure
{
    public class GuestPartyStore : BaseStore<GuestParty>, IGuestPartyStore
    {
        protected override string Identifier => "GuestParty";

        /// <summary>
        /// Only this query sorts, by Name ascending; the group and primary-person queries return
        /// rows in the order the table yields them.
        /// </summary>
        public async Task<List<GuestParty>> GetItemsForGuestEventAsync(GuestEvent guestEvent)
        {
            return await Table
                .Where(x => x.GuestEventId == guestEvent.Id)
                .OrderBy(x => x.Name)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        public async Task<List<GuestParty>> GetItemsForGuestGroupAsync(GuestGroup guestGroup)
        {
            return await Table.Where(x => x.GuestGroupId == guestGroup.Id)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        public async Task<List<GuestParty>> GetItemsWithPrimaryGuestPersonAsync(GuestPerson guestPerson)
        {
            return await Table.Where(x => x.PrimaryGuestPersonId == guestPerson.Id)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Finds every party the person is linked to, not just those where they are the primary
        /// guest. Each link costs one GetItemAsync call, awaited one after another, so the result
        /// follows the order of the links.
        /// </summary>
        public async Task<List<GuestParty>> GetItemsWithGuestPersonAsync(GuestPerson guestPerson)
        {
            var guestParties = new List<GuestParty>();
            var guestPartyPersons = await StoreManager.GuestPartyPersonStore.GetItemsForPersonAsync(guestPerson);

            foreach (var guestPartyPerson in guestPartyPersons)
            {
                var party = await GetItemAsync(guestPartyPerson.GuestPartyId, false);
                guestParties.Add(party);
            }

            return guestParties;
        }
    }
}

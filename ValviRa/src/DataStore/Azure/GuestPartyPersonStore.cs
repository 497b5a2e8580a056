using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(GuestPartyPersonStore))]
namespace ValviRa.DataStore.Azure
{
    public class GuestPartyPersonStore : BaseStore<GuestPartyPerson>, IGuestPartyPersonStore
    {
        protected override string Identifier => "GuestPartyPerson";

        /// <summary>
        /// Each row links one guest person to one party and may carry a food option.
        /// </summary>
        public async Task<List<GuestPartyPerson>> GetItemsInPartyAsync(GuestParty guestParty)
        {
            return await Table.Where(x => x.GuestPartyId == guestParty.Id).ToListAsync().ConfigureAwait(false);
        }

        public async Task<List<GuestPartyPerson>> GetItemsForGuestFoodOptionAsync(GuestFoodOption guestFoodOption)
        {
            return await Table.Where(x => x.GuestFoodOptionId == guestFoodOption.Id).ToListAsync().ConfigureAwait(false);
        }

        public async Task<List<GuestPartyPerson>> GetItemsForPersonAsync(GuestPerson guestPerson)
        {
            return await Table.Where(x => x.GuestPersonId == guestPerson.Id).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Null when the person is not in the party. If the pair is stored more than once, the
        /// first row returned is used.
        /// </summary>
        public async Task<GuestPartyPerson> GetItemForPersonInPartyAsync(GuestPerson guestPerson, GuestParty guestParty)
        {
            var items = await Table.Where(x => x.GuestPersonId == guestPerson.Id && x.GuestPartyId == guestParty.Id).ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }
    }
}

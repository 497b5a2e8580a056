/*
 * Store for GuestPartyPerson records, which link a GuestPerson to a GuestParty. It lists links by
 * party, by food option or by person, and returns the single link for a given person and party
 * pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IGuestPartyPersonStore : IBaseStore<GuestPartyPerson>
    {
        Task<List<GuestPartyPerson>> GetItemsInPartyAsync(GuestParty guestParty);

        Task<List<GuestPartyPerson>> GetItemsForGuestFoodOptionAsync(GuestFoodOption guestFoodOption);

        Task<List<GuestPartyPerson>> GetItemsForPersonAsync(GuestPerson guestPerson);

        Task<GuestPartyPerson> GetItemForPersonInPartyAsync(GuestPerson guestPerson, GuestParty guestParty);
    }
}

/*
 * Guest party store that lists parties by event or by group. It separates parties where a person
 * is the primary guest from parties that include the person in any role.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IGuestPartyStore : IBaseStore<GuestParty>
    {
        Task<List<GuestParty>> GetItemsForGuestEventAsync(GuestEvent guestEvent);

        Task<List<GuestParty>> GetItemsForGuestGroupAsync(GuestGroup guestGroup);

        Task<List<GuestParty>> GetItemsWithPrimaryGuestPersonAsync(GuestPerson guestPerson);
 
        Task<List<GuestParty>> GetItemsWithGuestPersonAsync(GuestPerson guestPerson);
    }
}

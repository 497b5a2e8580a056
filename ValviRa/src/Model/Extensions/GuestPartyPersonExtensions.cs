/*
 * Resolves the person behind a party-person link. It returns null when the link, its GuestPersonId
 * or the registered IGuestPersonStore is missing, and otherwise returns the store's result.
 */
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class GuestPartyPersonExtensions
    {
        public static async Task<GuestPerson> GetGuestPersonAsync(this GuestPartyPerson guestPartyPerson)
        {
            GuestPerson guestPerson = null;

            if (guestPartyPerson?.GuestPersonId != null)
            {
                var guestPersonStore = DependencyService.Get<IGuestPersonStore>();
                if (guestPersonStore != null)
                {
                    guestPerson = await guestPersonStore.GetItemAsync(guestPartyPerson.GuestPersonId);
                }
            }

            return guestPerson;
        }
    }
}

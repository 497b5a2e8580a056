/*
 * Formats a guest person's display name and ties a person to party data through stores fetched
 * from the Xamarin.Forms DependencyService. Renaming relies on UpdatePartyName, which calls
 * DisplayName for each member, before saving each party.
 */
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class GuestPersonExtensions
    {
        //How per person is displayed as
        public static string DisplayName(this GuestPerson guestPerson)
        {
            // Falls back to "guest" when the person is null or both names are blank, yet a title
            // is still prefixed, e.g. Title "Dr" with no names gives "Dr guest".
            var displayName = "guest";

            if (!string.IsNullOrWhiteSpace(guestPerson?.FirstName) && !string.IsNullOrWhiteSpace(guestPerson?.LastName))
            {
                displayName = $"{guestPerson.FirstName} {guestPerson.LastName}";
            }
            else if (!string.IsNullOrWhiteSpace(guestPerson?.FirstName))
            {
                displayName = guestPerson.FirstName;
            }
            else if (!string.IsNullOrWhiteSpace(guestPerson?.LastName))
            {
                displayName = guestPerson.LastName;
            }

            // IsNullOrEmpty, unlike the name checks, lets a whitespace-only title through as a
            // prefix.
            if (!string.IsNullOrEmpty(guestPerson?.Title))
            {
                displayName = $"{guestPerson.Title} {displayName}";
            }

            return displayName;
        }

        public static async Task<GuestPartyPerson> GetGuestPartyPersonForPartyAsync(this GuestPerson guestPerson, GuestParty guestParty)
        {
            return await DependencyService.Get<IGuestPartyPersonStore>().GetItemForPersonInPartyAsync(guestPerson, guestParty);
        }

        /// <summary>
        /// Renames and saves every party that contains this person, one at a time. Call it after a
        /// person's name changes so party names stay current.
        /// </summary>
        public static async System.Threading.Tasks.Task UpdatePartyNamesWithPersonAsync(this GuestPerson guestPerson)
        {
            var guestPartyStore = DependencyService.Get<IGuestPartyStore>();
            var guestParties = await guestPartyStore.GetItemsWithGuestPersonAsync(guestPerson);

            // Parties are renamed and saved one by one, so a thrown error leaves later parties
            // unrenamed.
            foreach (var guestParty in guestParties)
            {
                await guestParty.UpdatePartyName();
                await guestPartyStore.UpdateAsync(guestParty);
            }
        }
    }
}

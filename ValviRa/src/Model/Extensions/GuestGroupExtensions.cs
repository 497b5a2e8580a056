using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class GuestGroupExtensions
    {
        /// <summary>
        /// Returns null when the group or its event id is null, or when no event store is
        /// registered.
        /// </summary>
        public static async Task<GuestEvent> GetGuestEventAsync(this GuestGroup guestGroup)
        {
            GuestEvent guestEvent = null;

            if (guestGroup?.GuestEventId != null)
            {
                var guestEventStore = DependencyService.Get<IGuestEventStore>();

                if (guestEventStore != null)
                {
                    guestEvent = await guestEventStore.GetItemAsync(guestGroup.GuestEventId);
                }
            }

            return guestEvent;
        }
    }
}

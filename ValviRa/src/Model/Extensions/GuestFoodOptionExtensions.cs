using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class GuestFoodOptionExtensions
    {
        /// <summary>
        /// Returns null when the option or its event id is null, or when no event store is
        /// registered.
        /// </summary>
        public static async Task<GuestEvent> GetGuestEventAsync(this GuestFoodOption guestFoodOption)
        {
            GuestEvent guestEvent = null;

            if (guestFoodOption?.GuestEventId != null)
            {
                var guestEventStore = DependencyService.Get<IGuestEventStore>();

                if (guestEventStore != null)
                {
                    guestEvent = await guestEventStore.GetItemAsync(guestFoodOption.GuestEventId);
                }
            }

            return guestEvent;
        }
    }
}

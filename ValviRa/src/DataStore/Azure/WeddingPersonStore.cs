using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Settings;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Services;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

[assembly: Dependency(typeof(WeddingPersonStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// The planning team of the wedding. The vendor search location is kept on the device, as JSON
    /// under its own settings key.
    /// </summary>
    public class WeddingPersonStore : BaseStore<WeddingPerson>, IWeddingPersonStore
    {
        const string VendorSearchLocationKey = "vendor_search_location";

        protected override string Identifier => "WeddingPerson";

        /// <summary>
        /// Written straight to device settings, so the returned task is already complete.
        /// </summary>
        public Task UpdateVendorSearchLocation(GeoNamesLocation location)
        {
            CrossSettings.Current.AddOrUpdateValue(VendorSearchLocationKey, JsonConvert.SerializeObject(location));
            return Task.FromResult(0);
        }

        /// <summary>
        /// Null until a location has been chosen.
        /// </summary>
        public Task<GeoNamesLocation> VendorSearchLocation()
        {
            var json = CrossSettings.Current.GetValueOrDefault(VendorSearchLocationKey, string.Empty);
            return Task.FromResult(JsonConvert.DeserializeObject<GeoNamesLocation>(json));
        }

        /// <summary>
        /// Null when no team member has this account. If several share it, the first one returned
        /// is used.
        /// </summary>
        public async Task<WeddingPerson> GetItemWithAccountIdAsync(string accountId)
        {
            var items = await Table.Where(x => x.AccountId == accountId).ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }

        public async Task<List<WeddingPerson>> GetWeddingPersonsExceptMeAsync()
        {
            // Compared with the stored WeddingPersonId, so this returns the whole team except the
            // current user's own entry.
            var me = Settings.WeddingPersonId;

            return await Table.Where(x => x.Id != me).ToListAsync().ConfigureAwait(false);
        }
    }
}

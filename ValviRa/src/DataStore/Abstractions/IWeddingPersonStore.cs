/*
 * Extends the wedding-person store with reading and updating the vendor search location as a
 * GeoNamesLocation, lookup by account id, and the list from GetWeddingPersonsExceptMeAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.DataStore.Abstractions
{
	public interface IWeddingPersonStore : IBaseStore<WeddingPerson>
	{
        Task UpdateVendorSearchLocation(GeoNamesLocation location);
        Task<GeoNamesLocation> VendorSearchLocation();
		Task<WeddingPerson> GetItemWithAccountIdAsync(string accountId);
		Task<List<WeddingPerson>> GetWeddingPersonsExceptMeAsync();
    }
}

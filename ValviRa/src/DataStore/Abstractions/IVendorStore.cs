/*
 * Adds vendor queries to the base store: vendors by type, stub and non-stub counts, vendors still
 * to hire, and a stub vendor per VendorType.
 */
using System.Collections.Generic;
using System.Threading.Tasks; 
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
	public interface IVendorStore : IBaseStore<Vendor>
	{
		Task<List<Vendor>> GetVendorsForVendorTypeAsync(Vendor vendor);
        Task<int> GetNonStubVendorCountAsync();
        Task<int> GetStubVendorCountAsync();
        Task<int> GetVendorsToHireCountAsync();
        Task<Vendor> GetNextVendorToHireAsync();
        Task<Vendor> GetStubVendorForVendorTypeAsync(VendorType vendorType);
	}
}

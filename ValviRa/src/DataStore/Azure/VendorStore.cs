using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(VendorStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// A stub vendor stands for a vendor type still to hire, so the vendors to hire are the stubs.
    /// </summary>
    public class VendorStore : BaseStore<Vendor>, IVendorStore
    {
        protected override string Identifier => "Vendor";

        /// <summary>
        /// Every vendor of the given vendor's type, the vendor itself included.
        /// </summary>
        public async Task<List<Vendor>> GetVendorsForVendorTypeAsync(Vendor vendor)
        {
            return await Table.Where(x => x.VendorTypeId == vendor.VendorTypeId).ToListAsync().ConfigureAwait(false);
        }

        public async Task<int> GetNonStubVendorCountAsync()
        {
            var vendors = await Table.Where(x => !x.IsStub).ToListAsync().ConfigureAwait(false);

            return vendors.Count;
        }

        public async Task<int> GetStubVendorCountAsync()
        {
            var vendors = await Table.Where(x => x.IsStub).ToListAsync().ConfigureAwait(false);

            return vendors.Count;
        }

        public async Task<int> GetVendorsToHireCountAsync()
        {
            return await GetStubVendorCountAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The first stub vendor by name, or null when every vendor type is hired.
        /// </summary>
        public async Task<Vendor> GetNextVendorToHireAsync()
        {
            var items = await Table.Where(x => x.IsStub).OrderBy(x => x.Name).Take(1).ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }

        public async Task<Vendor> GetStubVendorForVendorTypeAsync(VendorType vendorType)
        {
            var items = await Table.Where(x => x.IsStub && x.VendorTypeId == vendorType.Id).ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }
    }
}

using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(VendorTypeStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Adds no queries of its own; all access comes from BaseStore.
    /// </summary>
    public class VendorTypeStore : BaseStore<VendorType>, IVendorTypeStore
    {
        protected override string Identifier => "VendorType";
    }
}

using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// The kinds of vendor a wedding can hire.
    /// </summary>
    public interface IVendorTypeStore : IBaseStore<VendorType>
    {
    }
}

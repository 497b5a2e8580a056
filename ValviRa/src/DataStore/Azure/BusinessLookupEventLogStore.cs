using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(BusinessLookupEventLogStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Kept in the app's local store and sent with its push; StoreManager drops it afterwards.
    /// </summary>
    public class BusinessLookupEventLogStore : BaseLogStore<BusinessLookupEventLog>, IBusinessLookupEventLogStore
    {
        protected override string Identifier => "BusinessLookupEventLog";
    }
}

using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(WeddingStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Adds no queries of its own; all access comes from BaseStore.
    /// </summary>
    public class WeddingStore : BaseStore<Wedding>, IWeddingStore
    {
        protected override string Identifier => "Wedding";
    }
}

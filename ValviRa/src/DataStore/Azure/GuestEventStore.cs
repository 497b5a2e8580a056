using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(GuestEventStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Adds no queries of its own; all access comes from BaseStore.
    /// </summary>
    public class GuestEventStore : BaseStore<GuestEvent>, IGuestEventStore
    {
        protected override string Identifier => "GuestEvent";
    }
}

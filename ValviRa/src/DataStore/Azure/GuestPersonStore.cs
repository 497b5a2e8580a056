/*
 * Binds the GuestPerson table to BaseStore under the identifier "GuestPerson" and registers it
 * with DependencyService; it adds no queries of its own.
 */
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.GuestPersonStore))]
namespace ValviRa.DataStore.Azure
{
    public class GuestPersonStore : BaseStore<GuestPerson>, IGuestPersonStore
    {
        protected override string Identifier => "GuestPerson";
    }
}

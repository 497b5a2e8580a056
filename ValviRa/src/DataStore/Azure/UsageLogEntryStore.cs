using Microsoft.WindowsAzure.MobileServices;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using ValviRa.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(UsageLogEntryStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Kept in the log store of the log client, which LogService sets up; LogService sends the
    /// entries itself and then drops them.
    /// </summary>
    public class UsageLogEntryStore : BaseLogStore<UsageLogEntry>, IUsageLogEntryStore
    {
        protected override string Identifier => "UsageLogEntry";

        protected override MobileServiceClient Client => MobileService.MobileServiceLogClient;
    }
}

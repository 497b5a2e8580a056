using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ActivityStore))]
namespace ValviRa.DataStore.Azure
{
    public class ActivityStore : BaseStore<Activity>, IActivityStore
    {
        protected override string Identifier => "Activity";

        /// <summary>
        /// With sync, the query waits for SyncAsync to finish. Without it, only the local table is
        /// read.
        /// </summary>
        public async Task<List<Activity>> GetItemsNewestFirstAsync(bool sync = false)
        {
            if (sync)
            {
                await SyncAsync().ConfigureAwait(false);
            }

            // Ordered by UpdatedAt, so the most recently changed activity comes first.
            return await Table.CreateQuery().OrderByDescending(x => x.UpdatedAt).ToListAsync().ConfigureAwait(false);
        }
    }
}

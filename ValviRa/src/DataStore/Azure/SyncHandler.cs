using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json.Linq;

namespace ValviRa.DataStore.Azure
{
    public class SyncHandler : MobileServiceSyncHandler
    {
        /// <summary>
        /// A failure while sending a single operation is passed on by the base handler, so the push
        /// records it and hands it here.
        /// </summary>
        public override async Task OnPushCompleteAsync(MobileServicePushCompletionResult result)
        {
            // Every push error is resolved in turn before the base handler finishes the push.
            foreach (var error in result.Errors)
            {
                await ResolveConflictAsync(error);
            }

            await base.OnPushCompleteAsync(result);
        }

        static async Task ResolveConflictAsync(MobileServiceTableOperationError error)
        {
            // Result holds the server's copy of the record and Item the local copy; either may be
            // null.
            var serverItem = error.Result;
            var localItem = error.Item;

            if (Equals(serverItem, localItem))
            {
                // Items are the same, so ignore the conflict
                await error.CancelAndUpdateItemAsync(serverItem);
            }
            else if (localItem != null && serverItem != null && serverItem["version"] != null)
            {
                // Items are different, update version to latest, then try again
                localItem["version"] = serverItem["version"];
                // Sends the local content again with the server's version, so the local edits win.
                await error.UpdateOperationAsync(localItem);
            }
            else if (serverItem != null)
            {
                // With no usable server version, the server copy replaces the local item.
                await error.CancelAndUpdateItemAsync(serverItem);
            }
            else
            {
                // With no server copy, the local item is queued again unchanged.
                await error.UpdateOperationAsync(localItem);
            }
        }
    }
}

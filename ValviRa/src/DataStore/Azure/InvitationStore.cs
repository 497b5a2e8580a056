/*
 * Serves invitation records through the inherited BaseStore table, registered with the
 * Xamarin.Forms dependency service, and adds one query for invitations not yet accepted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.InvitationStore))]
namespace ValviRa.DataStore.Azure
{
    public class InvitationStore : BaseStore<Invitation>, IInvitationStore
    {
        protected override string Identifier => "Invitation";

        /// <summary>
        /// An invitation counts as pending while DateAccepted is null; oldest sent first.
        /// </summary>
        public async Task<List<Invitation>> GetPendingInvitesAsync()
        {
            // The filter and sort are composed on Table and run together by ToListAsync.
            return await Table.Where(x => x.DateAccepted == null)
                .OrderBy(x => x.DateSent)
                .ToListAsync()
                .ConfigureAwait(false);
        }
    }
}

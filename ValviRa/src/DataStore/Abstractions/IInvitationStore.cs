/*
 * Invitation store that adds a query returning only invitations that are still pending.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IInvitationStore : IBaseStore<Invitation>
    {
        Task<List<Invitation>> GetPendingInvitesAsync();
    }
}

/*
 * Store for AccountConversation records, adding per-conversation lookups that return all linked
 * accounts, every account except the current one, or the current account's own record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;

namespace ValviRa.DataStore.Abstractions
{
    public interface IAccountConversationStore : IBaseStore<AccountConversation>
    {
        Task<List<AccountConversation>> GetAccountsForConversationAsync(Conversation conversation);

        Task<List<AccountConversation>> GetAccountsForConversationExceptMeAsync(Conversation conversation);

        Task<AccountConversation> GetMyAccountConversationAsync(Conversation conversation);
    }
}

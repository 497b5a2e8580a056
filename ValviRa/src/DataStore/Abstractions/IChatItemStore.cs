/*
 * Chat item store with per-conversation queries that return every item, or only the items sent by
 * participants other than the current user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IChatItemStore : IBaseStore<ChatItem>
    {
        Task<List<ChatItem>> GetItemsForConversationAsync(Conversation conversation);

        Task<List<ChatItem>> GetItemsFromOthersForConversationAsync(Conversation conversation);
    }
}

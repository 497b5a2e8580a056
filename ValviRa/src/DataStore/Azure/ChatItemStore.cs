using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ChatItemStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// Messages come in the order they were sent, oldest first.
    /// </summary>
    public class ChatItemStore : BaseStore<ChatItem>, IChatItemStore
    {
        protected override string Identifier => "ChatItem";

        public async Task<List<ChatItem>> GetItemsForConversationAsync(Conversation conversation)
        {
            return await Table.Where(x => x.ConversationId == conversation.Id)
                .OrderBy(x => x.SentDate)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same oldest-first order as above, but messages from the signed-in account are left out.
        /// The id is read into a local before the query.
        /// </summary>
        public async Task<List<ChatItem>> GetItemsFromOthersForConversationAsync(Conversation conversation)
        {
            var me = Settings.UserId;

            return await Table.Where(x => x.ConversationId == conversation.Id && x.AccountUserId != me)
                .OrderBy(x => x.SentDate)
                .ToListAsync()
                .ConfigureAwait(false);
        }
    }
}

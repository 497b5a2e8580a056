using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(AccountConversationStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// The signed-in account is Settings.UserId.
    /// </summary>
    public class AccountConversationStore : BaseStore<AccountConversation>, IAccountConversationStore
    {
        protected override string Identifier => "AccountConversation";

        /// <summary>
        /// Every participant of the conversation, including the signed-in account.
        /// </summary>
        public async Task<List<AccountConversation>> GetAccountsForConversationAsync(Conversation conversation)
        {
            return await Table.Where(x => x.ConversationId == conversation.Id).ToListAsync().ConfigureAwait(false);
        }

        public async Task<List<AccountConversation>> GetAccountsForConversationExceptMeAsync(Conversation conversation)
        {
            // The user id is read into a local before the query, so the filter compares against
            // that one value.
            var me = Settings.UserId;

            return await Table.Where(x => x.ConversationId == conversation.Id && x.AccountUserId != me).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Null when the signed-in account is not in the conversation. If several rows match, the
        /// first one returned is used.
        /// </summary>
        public async Task<AccountConversation> GetMyAccountConversationAsync(Conversation conversation)
        {
            var me = Settings.UserId;
            var items = await Table.Where(x => x.ConversationId == conversation.Id && x.AccountUserId == me).ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }
    }
}

using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;

[assembly: Dependency(typeof(ConversationStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// A conversation with the ValviRa team or with a business is made on first use and stored
    /// locally; it reaches the backend with the next push.
    /// </summary>
    public class ConversationStore : BaseStore<Conversation>, IConversationStore
    {
        protected override string Identifier => "Conversation";

        public async Task<Conversation> GetConversationWithValviRaAsync()
        {
            var items = await Table.Where(x => x.IsWithValviRa == true).ToListAsync().ConfigureAwait(false);
            var conversation = items.FirstOrDefault();

            // When no conversation exists yet, one is inserted and returned, so callers never get
            // null.
            if (conversation == null)
            {
                conversation = new Conversation { IsWithValviRa = true };
                await InsertAsync(conversation).ConfigureAwait(false);
            }

            return conversation;
        }

        public async Task<Conversation> GetConversationWithBusinessAsync(BusinessInfo business)
        {
            // Copied into a local so the query compares against a plain string value.
            var businessLookupId = business.BusinessLookupId;
            var items = await Table.Where(x => x.BusinessLookupId == businessLookupId).ToListAsync().ConfigureAwait(false);
            // Matched only by BusinessLookupId. Name and avatar are copied from the business once,
            // when the conversation is first created. An existing conversation is returned as
            // stored.
            var conversation = items.FirstOrDefault();

            if (conversation == null)
            {
                conversation = new Conversation
                {
                    BusinessLookupId = business.BusinessLookupId,
                    BusinessName = business.Name,
                    BusinessAvatarUrl = business.DisplayImageUrl,
                    IsBusinessInquiry = true
                };
                await InsertAsync(conversation).ConfigureAwait(false);
            }

            return conversation;
        }
    }
}

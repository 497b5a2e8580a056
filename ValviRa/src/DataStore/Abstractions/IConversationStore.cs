/*
 * Conversation store that adds lookups for the conversation with ValviRa and the conversation with
 * a given business.
 */
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;

namespace ValviRa.DataStore.Abstractions
{
    public interface IConversationStore : IBaseStore<Conversation>
    {
        Task<Conversation> GetConversationWithValviRaAsync();

        Task<Conversation> GetConversationWithBusinessAsync(BusinessInfo business);
    }
}

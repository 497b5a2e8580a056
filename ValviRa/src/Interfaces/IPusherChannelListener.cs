/*
 * Subscribes to a conversation channel by id, and unsubscribes without one.
 */
namespace ValviRa.Interfaces
{
    public interface IPusherChannelListener
    {
        void SubscribeConversation(string conversationId);
        void UnsubscribeConversation();
    }
}

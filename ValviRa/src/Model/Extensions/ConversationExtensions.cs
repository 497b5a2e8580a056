/*
 * Works out how a conversation is shown and what the signed-in account has read of it. The display
 * name and the avatar use the same order of choice: the ValviRa team first, then the business,
 * then the people found by GetOtherPersonsAsync. GetOtherPersonsAsync maps the accounts that
 * GetAccountsForConversationExceptMeAsync returns to wedding persons. Read state lives in the
 * account's AccountConversation row. GetUnreadChatItemCountAsync compares send dates with that
 * row's ReadAt, and UpdateLastReadChatItemAsync moves ReadAt forward to the last message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    /// <summary>
    /// Names, avatar and read state of a conversation. A conversation with the ValviRa team or
    /// with a business shows that counterpart; any other shows the first names of the other
    /// members.
    /// </summary>
    public static class ConversationExtensions
    {
        static readonly string PlaceholderImage = "avatar_blank.png";

        public static async Task<string> GetDisplayNameAsync(this Conversation conversation)
        {
            // IsWithValviRa is nullable, and null counts as false, so the name comes from the
            // business or the other people.
            if (conversation.IsWithValviRa ?? false)
            {
                return "ValviRa";
            }

            if (!string.IsNullOrEmpty(conversation.BusinessName))
            {
                return conversation.BusinessName;
            }

            // Names keep the order of the persons found, and accounts with no matching wedding
            // person add no name.
            var names = new List<string>();
            foreach (var person in await conversation.GetOtherPersonsAsync())
            {
                names.Add(person.FirstName);
            }

            return names.JoinNameList();
        }

        public static async Task<string> GetAvatarUrlAsync(this Conversation conversation)
        {
            var imageUrl = "";

            if (conversation.IsWithValviRa ?? false)
            {
                imageUrl = ChatItemExtensions.WHAvatarUrl;
            }
            else if (!string.IsNullOrEmpty(conversation.BusinessAvatarUrl))
            {
                imageUrl = conversation.BusinessAvatarUrl;
            }
            else
            {
                // Only the first person's avatar is used. With no persons, FirstOrDefault gives
                // null and the placeholder below takes over.
                imageUrl = (await conversation.GetOtherPersonsAsync()).FirstOrDefault()?.AvatarUrl;
            }

            // An empty avatar URL from the business or a person also gets the placeholder, so
            // callers never receive an empty string.
            if (string.IsNullOrEmpty(imageUrl))
            {
                imageUrl = PlaceholderImage;
            }

            return imageUrl;
        }

        /// <summary>
        /// Counts the messages of others sent after the last one this account has read; with
        /// nothing read yet, every message of others counts.
        /// </summary>
        public static async Task<int> GetUnreadChatItemCountAsync(this Conversation conversation)
        {
            var myAccountConversation = await DependencyService.Get<IAccountConversationStore>().GetMyAccountConversationAsync(conversation);
            var chatItems = await DependencyService.Get<IChatItemStore>().GetItemsFromOthersForConversationAsync(conversation);
            var readAt = myAccountConversation?.ReadAt;

            // The comparison is strict. With ReadAt at 10:00 and messages from others at 9:55,
            // 10:00 and 10:05, the count is 1.
            return chatItems.Count(x => readAt == null || x.SentDate > readAt);
        }

        /// <summary>
        /// Marks the newest message as read for this account, creating the account's membership
        /// row when it has none. Nothing is written when the newest message is already marked.
        /// </summary>
        public static async System.Threading.Tasks.Task UpdateLastReadChatItemAsync(this Conversation conversation)
        {
            var accountConversationStore = DependencyService.Get<IAccountConversationStore>();
            // The last item the store returns is the one treated as newest.
            var lastChatItem = (await DependencyService.Get<IChatItemStore>().GetItemsForConversationAsync(conversation)).LastOrDefault();
            // A conversation with no messages creates no membership row, so its unread count stays
            // based on a null ReadAt.
            if (lastChatItem == null)
            {
                return;
            }

            var myAccountConversation = await accountConversationStore.GetMyAccountConversationAsync(conversation);
            if (myAccountConversation == null)
            {
                myAccountConversation = new AccountConversation
                {
                    AccountUserId = Settings.UserId,
                    ConversationId = conversation.Id,
                    LastReadChatItemId = lastChatItem.Id,
                    ReadAt = lastChatItem.SentDate
                };
                await accountConversationStore.InsertAsync(myAccountConversation);
            }
            else if (myAccountConversation.LastReadChatItemId != lastChatItem.Id)
            {
                // ReadAt takes the message's send date rather than the current time. Under the
                // strict comparison above, that message and every earlier one then count as read.
                myAccountConversation.LastReadChatItemId = lastChatItem.Id;
                myAccountConversation.ReadAt = lastChatItem.SentDate;
                await accountConversationStore.UpdateAsync(myAccountConversation);
            }
        }

        static async Task<List<WeddingPerson>> GetOtherPersonsAsync(this Conversation conversation)
        {
            var persons = new List<WeddingPerson>();
            var weddingPersonStore = DependencyService.Get<IWeddingPersonStore>();
            var accounts = await DependencyService.Get<IAccountConversationStore>().GetAccountsForConversationExceptMeAsync(conversation);

            foreach (var account in accounts)
            {
                // Accounts without a wedding person in this store are dropped, so they affect
                // neither the name nor the avatar.
                var person = await weddingPersonStore.GetItemWithAccountIdAsync(account.AccountUserId);
                if (person != null)
                {
                    persons.Add(person);
                }
            }

            return persons;
        }
    }
}

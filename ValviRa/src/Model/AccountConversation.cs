/*
 * Links an account user to a conversation and records when it was read and the last chat item
 * read; Newtonsoft writes each property under its camel-case JSON name.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace ValviRa.Model
{
    public class AccountConversation : BaseDataObject
    {
        [JsonProperty(PropertyName = "accountUserId")]
        public string AccountUserId { get; set; }

        [JsonProperty(PropertyName = "conversationId")]
        public string ConversationId { get; set; }

        [JsonProperty(PropertyName = "readAt")]
        public DateTimeOffset? ReadAt { get; set; }

        [JsonProperty(PropertyName = "lastReadChatItemId")]
        public string LastReadChatItemId { get; set; }
    }
}

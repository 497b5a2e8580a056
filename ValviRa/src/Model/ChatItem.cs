/*
 * One chat message in a conversation, from an account user or a business lookup, with device, sent
 * time and text under camel-case JSON names.
 */
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using System;

namespace ValviRa.Model
{
    public class ChatItem : BaseDataObject
    {
        private string avatarUrl;

        [JsonProperty(PropertyName = "accountUserId")]
        public string AccountUserId { get; set; }

        [JsonProperty(PropertyName = "businessLookupId")]
        public string BusinessLookupId { get; set; }

        [JsonProperty(PropertyName = "conversationId")]
        public string ConversationId { get; set; }

        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty(PropertyName = "sentDate")]
        public DateTimeOffset? SentDate { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        /// <summary>
        /// Excluded from JSON and raising a change notification when set, so this value is never
        /// sent to or read from the server's JSON.
        /// </summary>
        [JsonIgnore]
        public string AvatarUrl { get { return avatarUrl; } set { SetProperty(ref avatarUrl, value); } }
    }
}

/*
 * A conversation record whose server fields name the business and wedding and flag whether it is a
 * business inquiry; the nullable booleans stay null when the JSON omits them. The other properties
 * are excluded from JSON and raise change notifications, carrying display values such as avatar,
 * name, last message and unread state.
 */
using System;
using Newtonsoft.Json;
using MvvmHelpers;
using Microsoft.WindowsAzure.MobileServices;

namespace ValviRa.Model
{
    public class Conversation : BaseDataObject
    {
        /// <summary>
        /// These backing fields serve only the JSON-ignored display properties below.
        /// </summary>
        private string avatarUrl;
        private string displayName;
        private string lastMessageText;
        private DateTimeOffset? lastMessageTime;
        private bool isUnread;

        [JsonProperty(PropertyName = "businessAvatarUrl")]
        public string BusinessAvatarUrl { get; set; }

        [JsonProperty(PropertyName = "businessLookupId")]
        public string BusinessLookupId { get; set; }

        [JsonProperty(PropertyName = "businessName")]
        public string BusinessName { get; set; }

        [JsonProperty(PropertyName = "isBusinessInquiry")]
        public bool? IsBusinessInquiry { get; set; }

        [JsonProperty(PropertyName = "isWithValviRa")]
        public bool? IsWithValviRa { get; set; }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }


        [JsonIgnore]
        public string AvatarUrl { get { return avatarUrl; } set { SetProperty(ref avatarUrl, value); } }

        [JsonIgnore]
        public string DisplayName { get { return displayName; } set { SetProperty(ref displayName, value); } }

        [JsonIgnore]
        public string LastMessageText { get { return lastMessageText; } set { SetProperty(ref lastMessageText, value); } }

        [JsonIgnore]
        public DateTimeOffset? LastMessageTime { get { return lastMessageTime; } set { SetProperty(ref lastMessageTime, value); } }

        /// <summary>
        /// Formats LastMessageTime with the "f" standard pattern (full date, short time, current
        /// culture) and yields null when no time is set; it raises no change notification of its
        /// own.
        /// </summary>
        [JsonIgnore]
        public string MessageTimeDisplay { get { return LastMessageTime?.ToString("f"); } }

        [JsonIgnore]
        public bool IsUnread { get { return isUnread; } set { SetProperty(ref isUnread, value); } }
    }
}

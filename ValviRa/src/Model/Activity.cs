/*
 * Holds one activity record for a wedding: its creator, action type, the object it touches and
 * that object's old and new values. Persisted fields use camel-case JSON names, while Label and
 * AvatarUrl are excluded from JSON and raise change notifications. DeepLinkPage is a plain
 * entity-name and object-id pair with no Id and no notifications.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace ValviRa.Model
{
    public class Activity : BaseDataObject
    {
        private string label;
        private string avatarUrl;

        /// <summary>
        /// The Azure Mobile Services UpdatedAt attribute binds this property to the table's system
        /// updated-at column.
        /// </summary>
        [UpdatedAt]
        public DateTimeOffset? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "actionType")]
        public string ActionType { get; set; }

        [JsonProperty(PropertyName = "activityObjectId")]
        public string ActivityObjectId { get; set; }

        [JsonProperty(PropertyName = "activityObjectType")]
        public string ActivityObjectType { get; set; }

        [JsonProperty(PropertyName = "createdById")]
        public string CreatedById { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

        [JsonProperty(PropertyName = "oldValue")]
        public string OldValue { get; set; }

        [JsonProperty(PropertyName = "theNewValue")]
        public string TheNewValue { get; set; }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        [JsonIgnore]
        public string Label { get { return label; } set { SetProperty(ref label, value); } }

        [JsonIgnore]
        public string AvatarUrl { get { return avatarUrl; } set { SetProperty(ref avatarUrl, value); } }
    }

    public class DeepLinkPage
    {
        public string Entity { get; set; }
        public string ObjectId { get; set; }
    }
}

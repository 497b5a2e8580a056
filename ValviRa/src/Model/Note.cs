/*
 * Holds a text note with wedding, task and vendor ids, and marks UpdatedAt as the record's server
 * update timestamp. Its properties are plain and raise no change notifications.
 */
using System;
using Newtonsoft.Json;
using Microsoft.WindowsAzure.MobileServices;

namespace ValviRa.Model
{
    public class Note : BaseDataObject
    {   
        [UpdatedAt]
        public DateTimeOffset? UpdatedAt 
        {
            get; set;
        }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        [JsonProperty(PropertyName = "taskId")]
        public string TaskId { get; set; }

        [JsonProperty(PropertyName = "vendorId")]
        public string VendorId { get; set; }
    }
}

using System;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    /// <summary>
    /// Lower-case property names serialize unchanged. Only eventName is mapped, because "event" is
    /// a C# keyword. Nullable fields let unset values go out as null.
    /// </summary>
    public class BusinessLookupEventLog : BaseDataObject
    {
        public string businessLookupId { get; set; }
        public string deviceId { get; set; }

        [JsonProperty(PropertyName = "event")]
        public string eventName { get; set; }

        //Fields below are named appropriately for the server side editor
        public DateTimeOffset? eventDate { get; set; }
        public bool? isSponsor { get; set; }
        public string name { get; set; }
        public int? position { get; set; }
        public string savedFrom { get; set; } // What screen a vendor was saved from
        public string vendorSearchId { get; set; } // To correlate a specific vendor search param
        public string vendorTypeName { get; set; } // Useful for seeing what type of vendor performed well
        public string weddingPersonId { get; set; }
        public string yelpId2 { get; set; }
    }
}

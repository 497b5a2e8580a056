/*
 * Defines the shape of usage and error log records for JSON exchange, plus a wrapper holding a
 * collection of them. UsageLogEntry does not derive from BaseDataObject and raises no change
 * notifications. Only Id carries a JsonProperty name; the lowercase properties serialize under
 * their names as written.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ValviRa.Model {

    public class UsageLogEntry
    {

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        public string errorId { get; set; }

        /// <summary>
        /// Nullable, like httpStatus, errorCode and deviceTime, so absent values stay null rather
        /// than becoming false or zero.
        /// </summary>
        public bool? resolved { get; set; }

        public string url { get; set; }

        public int? httpStatus { get; set; }

        public int? errorCode { get; set; }

        public string entity { get; set; }

        public string action { get; set; }

        public string attributes { get; set; }

        public string responseBody { get; set; }

        public string description { get; set; }

        public string lastUserEvent { get; set; }

        public string status { get; set; }

        public string deviceId { get; set; }

        public string weddingId { get; set; }
        
        public string ipAddress { get; set; }
        public DateTimeOffset? deviceTime { get; set; }
        public string transactionId { get; set; }
    }

    public class UsageLog {

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public IEnumerable<UsageLogEntry> entries { get; set; }
    }
}

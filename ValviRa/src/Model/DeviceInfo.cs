/*
 * Flat record of one device's install, usage, push-registration, network, timezone and
 * vendor-search details. It does not derive from BaseDataObject, so it gets no generated Id, no
 * change notification and no Id-based equality.
 */
using System;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class DeviceInfo
    {
        /// <summary>
        /// Only Id has an explicit JSON name; every other property uses Newtonsoft's default
        /// naming, so its JSON key is exactly the property name as written here.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        public string deviceId { get; set; }
        public string accountId { get; set; }
        public string weddingId { get; set; }
        public DateTimeOffset? weddingDate { get; set; }
        public DateTimeOffset? installDateAndTime { get; set; }
        public DateTimeOffset? updateDate { get; set; }
        /// <summary>
        /// Counters and flags are nullable, so an unset value stays null instead of reading as zero
        /// or false.
        /// </summary>
        public int? numSecondsLastUse { get; set; }
        public int? totalSecondsUsed { get; set; }
        public int? useCount { get; set; }
        public int? earlierVersionsUseCount { get; set; }
        public int? currentVersionUseCount { get; set; }
        public int? numUsesBeforePurchase { get; set; }
        public int? numTasksAddedBeforePurchase { get; set; }

        public string language { get; set; }
        public string appVersion { get; set; }
        public string deviceType { get; set; }
        public string os { get; set; }
        public string osVersion { get; set; }
        public string pushToken { get; set; }
        public bool? hasRegisteredForPushNotifications { get; set; }
        public string hubRegistrationId { get; set; }
        public string nextTaskToDo { get; set; }
        public string nextVendorToHire { get; set; }
        public string lastTaskCompleted { get; set; }
        public int? createWeddingCount { get; set; }
        public int? joinWeddingCount { get; set; }
        public bool? setDefaultWeddingDateOnInstall { get; set; }
        public bool? hasChangedWeddingDate { get; set; }
        public string ipAddress { get; set; }
        public string wifiIpAddress { get; set; }
        public string countryFromIpAddress { get; set; }
        public string timezone { get; set; }
        public int? timezoneOffset { get; set; }

        public string vendorSearchCity { get; set; }
        public string vendorSearchRegion { get; set; }
        public string vendorSearchCountry { get; set; }
        /// <summary>
        /// Latitude and longitude are single-precision floats, which keep about seven significant
        /// digits.
        /// </summary>
        public float?  vendorSearchLatitude { get; set; }
        public float? vendorSearchLongitude { get; set; }
    }
}

/*
 * Holds a planning task serialized under the JSON names given, and serves as the base of Payment.
 * Serialized fields link the task to a wedding and a vendor and track its due date and completion.
 * CategoryName, VendorTypeName and IsByType are JsonIgnore, so they exist only on the client and
 * stay empty after loading until code sets them.
 */
using System;
using Newtonsoft.Json;
using ValviRa.Model.Extensions;

namespace ValviRa.Model
{
    public class Task : BaseDataObject
    {   
        private string name;

        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private string nameEnglish;

        [JsonProperty(PropertyName = "nameEnglish")]
        public string NameEnglish
        {
            get => nameEnglish;
            set => SetProperty(ref nameEnglish, value);
        }

        /// <summary>
        /// WeddingId, IsBookingVendor and IsSuggested are plain auto-properties and raise no change
        /// notification, unlike the SetProperty-backed fields.
        /// </summary>
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        private string vendorId;

        [JsonProperty(PropertyName = "vendorId")]
        public string VendorId
        {
            get => vendorId;
            set => SetProperty(ref vendorId, value);
        }

        private DateTimeOffset? dueDate;

        [JsonProperty(PropertyName = "dueDate")]
        public DateTimeOffset? DueDate
        {
            get => dueDate;
            set
            {
                SetProperty(ref dueDate, value);
            }
        }

        private bool completed;

        /// <summary>
        /// Completed and DateCompleted are independent fields; setting one does not update the
        /// other.
        /// </summary>
        [JsonProperty(PropertyName = "completed")]
        public bool Completed
        {
            get => completed;
            set
            {
                SetProperty(ref completed, value);
            }
        }

        private DateTimeOffset? dateCompleted;

        [JsonProperty(PropertyName = "dateCompleted")]
        public DateTimeOffset? DateCompleted
        {
            get => dateCompleted;
            set => SetProperty(ref dateCompleted, value);
        }

        [JsonProperty(PropertyName = "isBookingVendor")]
        public bool IsBookingVendor { get; set; }

        [JsonProperty(PropertyName = "isSuggested")]
        public bool IsSuggested { get; set; }

        private string categoryName;
        [JsonIgnore]
        public string CategoryName
        {
            get => categoryName;
            set => SetProperty(ref categoryName, value);
        }

        private string vendorTypeName;
        [JsonIgnore]
        public string VendorTypeName
        {
            get => vendorTypeName;
            set => SetProperty(ref vendorTypeName, value);
        }

        /// <summary>
        /// Not serialized, and raises no change notification.
        /// </summary>
        [JsonIgnore]
        public bool IsByType { get; set; }
    }
}

using System;
using Newtonsoft.Json;
using ValviRa.Interfaces;

namespace ValviRa.Model
{
    /// <summary>
    /// A vendor of one wedding. A stub vendor stands for a vendor type with no business chosen yet,
    /// and its Name is the type's English name. Members marked JsonIgnore are client-side labels
    /// and list state that never reach the backend.
    /// </summary>
    public class Vendor : BaseDataObject, IHasAddress
    {
        /// <summary>
        /// These backing fields serve properties that raise change notifications through
        /// SetProperty. The plain auto-properties below raise none, so bindings to them do not
        /// refresh when they change.
        /// </summary>
        private string name;
        private string nameEnglish;
        private bool isStub;
        private string contactFirstName;
        private string contactLastName;
        private string contactEmail;
        private string contactPhone;
        private string contactUrl;
        private string address1;
        private string address2;
        private string city;
        private string region;
        private string postalCode;
        private string country;

        /// <summary>
        /// Backing fields for the client-only properties further down.
        /// </summary>
        private string vendorTypeName;
        private string categoryName;
        private string listDisplayName;
        private bool isSelectedInList;

        /// <summary>
        /// The JsonProperty names are the serialized field names. Renaming a C# property is
        /// harmless, but changing a PropertyName breaks the mapping to stored data.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get { return name; } set { SetProperty(ref name, value); } }
        [JsonProperty(PropertyName = "nameEnglish")]
        public string NameEnglish { get { return nameEnglish; } set { SetProperty(ref nameEnglish, value); } }
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }
        [JsonProperty(PropertyName = "vendorTypeId")]
        public string VendorTypeId { get; set; }
        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }
        [JsonProperty(PropertyName = "isStub")]
        public bool IsStub { get { return isStub; } set { SetProperty(ref isStub, value); } }
        [JsonProperty(PropertyName = "isUserEdited")]
        public bool IsUserEdited { get; set; }
        [JsonProperty(PropertyName = "isUserEditedName")]
        public bool IsUserEditedName { get; set; }
        [JsonProperty(PropertyName = "isUserUrl")]
        public bool IsUserUrl { get; set; }

        [JsonProperty(PropertyName = "contactFirstName")]
        public string ContactFirstName { get { return contactFirstName; } set { SetProperty(ref contactFirstName, value); } }
        [JsonProperty(PropertyName = "contactLastName")]
        public string ContactLastName { get { return contactLastName; } set { SetProperty(ref contactLastName, value); } }
        [JsonProperty(PropertyName = "contactEmail")]
        public string ContactEmail { get { return contactEmail; } set { SetProperty(ref contactEmail, value); } }
        [JsonProperty(PropertyName = "contactPhone")]
        public string ContactPhone { get { return contactPhone; } set { SetProperty(ref contactPhone, value); } }
        [JsonProperty(PropertyName = "contactUrl")]
        public string ContactUrl { get { return contactUrl; } set { SetProperty(ref contactUrl, value); } }
        [JsonProperty(PropertyName = "affiliateUrl")]
        public string AffiliateUrl { get; set; }

        [JsonProperty(PropertyName = "address1")]
        public string Address1 { get { return address1; } set { SetProperty(ref address1, value); } }
        [JsonProperty(PropertyName = "address2")]
        public string Address2 { get { return address2; } set { SetProperty(ref address2, value); } }
        [JsonProperty(PropertyName = "city")]
        public string City { get { return city; } set { SetProperty(ref city, value); } }
        [JsonProperty(PropertyName = "region")]
        public string Region { get { return region; } set { SetProperty(ref region, value); } }
        [JsonProperty(PropertyName = "postalCode")]
        public string PostalCode { get { return postalCode; } set { SetProperty(ref postalCode, value); } }
        [JsonProperty(PropertyName = "country")]
        public string Country { get { return country; } set { SetProperty(ref country, value); } }

        /// <summary>
        /// The directory business this vendor was saved from, and when.
        /// </summary>
        [JsonProperty(PropertyName = "businessLookupId")]
        public string BusinessLookupId { get; set; }
        /// <summary>
        /// Nullable, so a vendor can exist with no save date recorded.
        /// </summary>
        [JsonProperty(PropertyName = "businessSaveDate")]
        public DateTimeOffset? BusinessSaveDate { get; set; }
        [JsonProperty(PropertyName = "yelpId2")]
        public string YelpId2 { get; set; }
        [JsonProperty(PropertyName = "yelpUrl")]
        public string YelpUrl { get; set; }
        [JsonProperty(PropertyName = "savedFrom")]
        public string SavedFrom { get; set; }

        /// <summary>
        /// JsonIgnore works both ways: these values are never sent, and nothing from the server
        /// fills them. Callers must set them again after each load.
        /// </summary>
        [JsonIgnore]
        public string VendorTypeName { get { return vendorTypeName; } set { SetProperty(ref vendorTypeName, value); } }
        [JsonIgnore]
        public string CategoryName { get { return categoryName; } set { SetProperty(ref categoryName, value); } }
        [JsonIgnore]
        public string ListDisplayName { get { return listDisplayName; } set { SetProperty(ref listDisplayName, value); } }
        /// <summary>
        /// Selection state of a list page, kept only in memory.
        /// </summary>
        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
        /// <summary>
        /// Set on a vendor that is not stored yet, so its first save inserts instead of updating.
        /// </summary>
        [JsonIgnore]
        public bool IsNewVendor { get; set; }
    }
}

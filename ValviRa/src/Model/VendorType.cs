using Newtonsoft.Json;
using ValviRa.Model.Extensions;

namespace ValviRa.Model
{
    /// <summary>
    /// Kind of vendor (Florist, Venue, ...), filed under one category. The search image and label
    /// are read-only properties over the extensions, so list cells can bind them.
    /// </summary>
    public class VendorType : BaseDataObject
    {
        private string categoryName;

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }

        [JsonIgnore]
        public string CategoryName { get { return categoryName; } set { SetProperty(ref categoryName, value); } }
        [JsonIgnore]
        public string VendorListSearchImage => this.VendorListSearchPhoto();
        [JsonIgnore]
        public string VendorListSearchName => this.VendorListSearchLabel();
    }
}

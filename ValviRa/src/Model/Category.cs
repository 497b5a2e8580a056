/*
 * Category name tied to a wedding id; Id and equality come from BaseDataObject.
 */
using MvvmHelpers;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class Category : BaseDataObject
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }
    }
}

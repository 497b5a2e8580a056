/*
 * Food option tied to a guest event and wedding; IsSelectedInList and CountForEvent are
 * client-only, excluded from JSON, and raise change notifications when set.
 */
using MvvmHelpers;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class GuestFoodOption : BaseDataObject
    {
        private bool isSelectedInList;
        private int countForEvent;

        [JsonProperty(PropertyName = "guestEventId")]
        public string GuestEventId { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "weddingId")]
        public string WeddingId { get; set; }

        /// <summary>
        /// Neither client-only value is read from the server's JSON, so after deserialization they
        /// start as false and zero.
        /// </summary>
        [JsonIgnore]
        public bool IsSelectedInList { get { return isSelectedInList; } set { SetProperty(ref isSelectedInList, value); } }
        [JsonIgnore]
        public int CountForEvent { get { return countForEvent; } set { SetProperty(ref countForEvent, value); } }
    }
}

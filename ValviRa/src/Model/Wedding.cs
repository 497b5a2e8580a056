using System;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    /// <summary>
    /// One wedding: the couple, the date and place, the budget and guest count, and the premium
    /// state. Role1 and Role2 hold the clothing of each partner: 0 unset, 1 dress, 2 tux. IsPaid
    /// and AvailableInvitations are granted by the server.
    /// </summary>
    public class Wedding : BaseDataObject
    {
        private string name1;
        private string name2;
        private string lastName1;
        private string lastName2;
        /// <summary>
        /// Role values are not checked here. Any int is stored and serialized as given, and only 0,
        /// 1 and 2 have a meaning.
        /// </summary>
        private int role1;
        private int role2;
        /// <summary>
        /// Nullable fields stay null until entered. A null is distinct from a zero or empty value.
        /// </summary>
        private DateTimeOffset? weddingDate;
        private string city;
        private string region;
        private string country;
        private string currency;
        /// <summary>
        /// Decimal keeps money amounts exact. Null means no budget was entered, not a budget of
        /// zero.
        /// </summary>
        private decimal? budget;
        private int? guestCount;

        [JsonProperty(PropertyName = "name1")]
        public string Name1 { get { return name1; } set { SetProperty(ref name1, value); } }
        [JsonProperty(PropertyName = "name2")]
        public string Name2 { get { return name2; } set { SetProperty(ref name2, value); } }
        [JsonProperty(PropertyName = "lastName1")]
        public string LastName1 { get { return lastName1; } set { SetProperty(ref lastName1, value); } }
        [JsonProperty(PropertyName = "lastName2")]
        public string LastName2 { get { return lastName2; } set { SetProperty(ref lastName2, value); } }
        [JsonProperty(PropertyName = "role1")]
        public int Role1 { get { return role1; } set { SetProperty(ref role1, value); } }
        [JsonProperty(PropertyName = "role2")]
        public int Role2 { get { return role2; } set { SetProperty(ref role2, value); } }

        /// <summary>
        /// The home page counts days from StartDate to this date, and either one may be null.
        /// </summary>
        [JsonProperty(PropertyName = "weddingDate")]
        public DateTimeOffset? WeddingDate { get { return weddingDate; } set { SetProperty(ref weddingDate, value); } }
        /// <summary>
        /// When planning started; the home page counts the days from here to the wedding.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public DateTimeOffset? StartDate { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get { return city; } set { SetProperty(ref city, value); } }
        [JsonProperty(PropertyName = "region")]
        public string Region { get { return region; } set { SetProperty(ref region, value); } }
        [JsonProperty(PropertyName = "country")]
        public string Country { get { return country; } set { SetProperty(ref country, value); } }

        [JsonProperty(PropertyName = "currency")]
        public string Currency { get { return currency; } set { SetProperty(ref currency, value); } }
        [JsonProperty(PropertyName = "budget")]
        public decimal? Budget { get { return budget; } set { SetProperty(ref budget, value); } }
        [JsonProperty(PropertyName = "guestCount")]
        public int? GuestCount { get { return guestCount; } set { SetProperty(ref guestCount, value); } }

        /// <summary>
        /// IsPaid and AvailableInvitations raise no change notification, so a page bound to them
        /// does not refresh when the server changes them.
        /// </summary>
        [JsonProperty(PropertyName = "isPaid")]
        public bool IsPaid { get; set; }
        [JsonProperty(PropertyName = "availableInvitations")]
        public int AvailableInvitations { get; set; }
    }
}

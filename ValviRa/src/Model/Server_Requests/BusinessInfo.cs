using System.Collections.Generic;

namespace ValviRa.Model.Server_Requests
{
    /// <summary>
    /// A business of the vendor directory as the search returns it. A business with a ProfileId
    /// has its own profile and can be contacted; the display strings come ready from the server.
    /// </summary>
    public class BusinessInfo
    {
        public string BusinessLookupId { get; set; }
        public string ProfileId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }

        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public string YelpId2 { get; set; }
        public string YelpUrl { get; set; }
        public double? AvgRating { get; set; }
        public int? ReviewCount { get; set; }
        public string SavedFrom { get; set; }
        public bool? IsSponsor { get; set; }

        public string FacebookUrl { get; set; }
        public string InstagramUrl { get; set; }
        public string PinterestUrl { get; set; }
        public string TwitterUrl { get; set; }

        public string DisplayImageUrl { get; set; }
        public string PickerImageUrl { get; set; }
        public List<BusinessProfilePhoto> Photos { get; set; }

        public string DisplayAddressForCell { get; set; }
        public string DisplayDistance { get; set; }
        public string FullDisplayAddress { get; set; }
    }
}

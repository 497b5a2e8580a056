using System;
using System.Collections.Generic;

namespace ValviRa.Services
{
    public class GeoNamesLocation
    {
        #region Properties

        public string Name { get; set; }
        public string AdminName1 { get; set; }
        public string AdminCode1 { get; set; }
        public string AdminName2 { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public float? Lat { get; set; }
        public float? Lng { get; set; }

        #endregion

        #region Computed Properties
        /// <summary>
        /// Joins only the non-null parts in region, subregion, country order, so Name is never
        /// included. An empty string still counts and can produce a doubled separator; all three
        /// null gives an empty string.
        /// </summary>
        public string RegionCountryDisplayName
        {
            get
            {
                var arr = new List<string>();
                if (AdminName1 != null)
                    arr.Add(AdminName1);
                if (AdminName2 != null)
                    arr.Add(AdminName2);
                if (CountryName != null)
                    arr.Add(CountryName);
                return String.Join(", ", arr);
            }
        }

        /// <summary>
        /// Prefers AdminCode1 over AdminName1, so it can hold either a short code or a full name.
        /// </summary>
        public string RegionName {
            get
            {
                // Attempt to return code (CA)  as this corresponds to the results of the geolocation plugin
                var regionName = AdminCode1;

                // An empty or numeric code is not a usable region code, so fall back to the name
                if (String.IsNullOrWhiteSpace(regionName) || int.TryParse(regionName, out int _))
                    regionName = AdminName1;
                // May still be null when AdminCode1 is unusable and AdminName1 is null.
                return regionName;
            }
        }
        #endregion
    }
}

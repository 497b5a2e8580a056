/*
 * Searches place names through the server's "querygeoname" API with fixed paging and language,
 * optionally limited to or biased toward countries. Any failure returns null. Also holds the app
 * configuration shape that ConfigService deserializes, the push token registration body and the
 * place search response.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ValviRa.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.Services.GeoNamesService))]
namespace ValviRa.Services
{
    public class GeoNamesService : IGeoNamesService
    {

        public async Task<GeoNamesQueryResponse> QueryGeoNames(string query, IList<string> searchCountries, string preferredCountry)
        {
            // Prefix match on the name, at most 20 rows, with names in English.
            IDictionary<string, string> queryRequest = new Dictionary<string, string>
            {
                // currently only using name_startsWith, but we could use other parameters
                { "api", "search" },
                { "name_startsWith", query },
                { "maxRows", "20" },
                { "lang", "en" }
            };
            if (searchCountries != null && searchCountries.Count > 0)
            {
                // Joined with commas, for example ["US","CA"] gives "US,CA". A null or empty list
                // means no country restriction.
                queryRequest["country"] = String.Join(",", searchCountries);
            }
            // Blank or whitespace-only values add no bias.
            if (!String.IsNullOrWhiteSpace(preferredCountry)) // if we have a country to bias towards
            {
                queryRequest["countryBias"] = preferredCountry;
            }

            // return up to 20 matches
            try
            {
                return await MobileService.MobileServiceClient.InvokeApiAsync<GeoNamesQueryResponse>("querygeoname", HttpMethod.Get, queryRequest);
            }
            catch
            {
                return null;
            }
        }

    }
    /// <summary>
    /// JSON keys map to these lowercase properties. The log level constants rise from 0 for none to
    /// 5 for trace.
    /// </summary>
    public class AppConfiguration
    {
        public const int WHLogLevelNone = 0;
        public const int WHLogLevelFatal = 1;
        public const int WHLogLevelError = 2;
        public const int WHLogLevelInfo = 3;
        public const int WHLogLevelDebug = 4;
        public const int WHLogLevelTrace = 5;

        public string ip { get; set; }
        public string countryAbbreviation { get; set; }
        public string countryCode { get; set; }
        public List<string> ideasAndAdvicePages { get; set; }
        public GeoNamesLocation geoIpData { get; set; }
        public bool? isLogging { get; set; }
        public int? logLevel { get; set; }
        public List<string> showVendorBrowseCountries { get; set; }
        public string premiumDescription { get; set; }
        public string aboutWH { get; set; }
    }

    public class PushTokenRegistrationRequest
    {
        /// <summary>
        /// Read from Settings whenever the request is serialized rather than stored.
        /// </summary>
        public string deviceId => Settings.DeviceId;
        public string platform { get; set; }
        public string deviceToken { get; set; }
    }
    public class GeoNamesQueryResponse
    {
        public List<GeoNamesLocation> geonames { get; set; }
    }
}

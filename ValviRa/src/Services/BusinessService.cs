/*
 * Calls the server's business search and contact APIs, and defines their request and response
 * shapes. SearchForBusinesses sends a GET with the given dictionary as the query string and lets
 * exceptions propagate. GetBusiness reuses it with an id parameter. GetBusiness and
 * ContactBusiness swallow failures, returning null or false instead.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.Services.BusinessService))]
namespace ValviRa.Services
{
    public class BusinessService : IBusinessService
    {
        public async Task<BusinessSearchResponse> SearchForBusinesses(IDictionary<string, string> queryRequest)
        {
            // These two keys are added to the caller's dictionary, or overwrite existing entries,
            // so the dictionary must be writable.
            queryRequest["includeProfiles"] = "true"; // grab the profiles
			queryRequest["deviceId"] = Settings.DeviceId;

            return await MobileService.MobileServiceClient.InvokeApiAsync<BusinessSearchResponse>("businesssearch", HttpMethod.Get, queryRequest);
        }

        public async Task<BusinessInfo> GetBusiness(string businessLookupId)
        {
            // A search filtered by id, of which only the first result is used.
            IDictionary<string, string> qs = new Dictionary<string, string>
            {
                { "id", businessLookupId }
            };
            BusinessInfo business = null;

            try
            {
                BusinessSearchResponse result = await SearchForBusinesses(qs);
                if (result?.businesses != null && result.businesses.Count > 0)
                {
                    business = result.businesses[0];
                }
            }
            catch { }

            // Null when there are no results or any exception occurs.
            return business;
        }

        public async Task<bool> ContactBusiness(BusinessContactRequest request)
        {
            bool success = false;

            try
            {
                BaseServerResult response = await MobileService.MobileServiceClient.InvokeApiAsync<BusinessContactRequest, BaseServerResult>("contactbusiness", request);

                // False on any exception or when the server reports no success.
                success = response.Success;
            }
            catch { }

            return success;
        }
    }

	public class BusinessSearchResponse
	{
		public string vendorSearchId;
		/// <summary>
		/// The JSON key "results" maps to this list.
		/// </summary>
		[JsonProperty(PropertyName = "results")]
		public List<BusinessInfo> businesses { get; set; }
	}

	/// <summary>
	/// Form posted to "contactbusiness". The nullable numbers, date and budget can be sent as null
	/// when not entered, and the ids tie the message to a wedding, device, profile and
	/// conversation.
	/// </summary>
	public class BusinessContactRequest
	{
        public string weddingRole;
        public string weddingRoleDisplay;

        public string name1;
        public string name2;
        public string lastName1;
        public string lastName2;

        public int? clothing1;
        public int? clothing2;

        public string weddingCity;
        public string weddingRegion;
        public string weddingCountry;
        public DateTime? weddingDate;

        public decimal? budget;
        public string currency;

        public string vendorType;
        public string contactFirstName;
        public string contactLastName;
        public string venueName;

        public string businessLookupId;
		public string weddingPersonId;
		public string weddingId;
		public string deviceId;
        public string profileId;
        public string conversationId;
        public string message;
    }
}

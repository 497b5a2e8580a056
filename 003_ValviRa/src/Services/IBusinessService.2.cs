using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Services {

	/// <summary>
	/// The search takes free-form query pairs, so the keys must match what the server expects.
	/// </summary>
	public interface IBusinessService {
        Task<BusinessSearchResponse> SearchForBusinesses(IDictionary<string, string> queryRequest);
		/// <summary>
		/// businessLookupId is the same id that IAdLoaderNativeDelegate.DisplayBusiness receives.
		/// </summary>
		Task<BusinessInfo> GetBusiness(string businessLookupId);
		Task<bool> ContactBusiness(BusinessContactRequest request);
    }
}

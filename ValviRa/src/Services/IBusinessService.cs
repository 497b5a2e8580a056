/*
 * Contract for business search, lookup by id and contacting a business, implemented by
 * BusinessService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Services
{
    public partial interface IBusinessService
    {
        Task<BusinessSearchResponse> SearchForBusinesses(IDictionary<string, string> queryRequest);
        Task<BusinessInfo> GetBusiness(string businessLookupId);
        Task<bool> ContactBusiness(BusinessContactRequest request);
    }
}

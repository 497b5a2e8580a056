/*
 * Contract for place-name prefix search with optional country limits and bias.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public partial interface IGeoNamesService
    {
        Task<GeoNamesQueryResponse> QueryGeoNames(string query, IList<string> searchCountries, string preferredCountry);
    }
}

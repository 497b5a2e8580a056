using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public interface IGeoNamesService
    {
		/// <summary>
		/// The search covers searchCountries, and preferredCountry picks which country to favour.
		/// </summary>
		Task<GeoNamesQueryResponse> QueryGeoNames(string query, IList<string> searchCountries, string preferredCountry);
    }
}

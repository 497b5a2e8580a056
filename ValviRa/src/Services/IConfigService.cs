/*
 * Contract for loading app configuration and deciding vendor search visibility.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public partial interface IConfigService
    {
        Task LoadConfigAsync();
        Task<bool> ShouldShowVendorSearchAsync();
    }
}

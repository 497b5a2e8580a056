/*
 * Partial config-service contract adding a synchronous loader for the vendor-search ad unit.
 */
using System.Threading.Tasks;

namespace ValviRa.Services {
    public partial interface IConfigService {
        void LoadVendorSearchEnabledAdUnit ();
    }
}

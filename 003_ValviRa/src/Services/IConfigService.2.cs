using System.Threading.Tasks;

namespace ValviRa.Services {
    /// <summary>
    /// Call LoadConfigAsync before asking whether vendor search should be shown.
    /// </summary>
    public interface IConfigService {
        Task LoadConfigAsync ();
        Task<bool> ShouldShowVendorSearchAsync ();
        void LoadVendorSearchEnabledAdUnit ();
    }
}

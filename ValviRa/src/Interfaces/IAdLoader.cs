using ValviRa.Model;

namespace ValviRa.Interfaces {
    /// <summary>
    /// The bool tells the host whether the ad unit should be shown.
    /// </summary>
    public interface IAdLoaderDelegate {
        void AdUnitLoaded(bool visible);
    }

    /// <summary>
    /// Native delegate, allows us to determine what to do with data from an ad
    /// </summary>
    public interface IAdLoaderNativeDelegate {
        /// <summary>
        /// The native path hands over ad content and a business id so the app can draw and open the
        /// ad itself.
        /// </summary>
        void ShowAdUnit(bool visible, AdContent adContent);
        void DisplayBusiness(string businessLookupId);
    }

    public interface IAdLoaderService {
        /// <summary>
        /// The wedding and vendor passed in give the ad request its context.
        /// </summary>
        void LoadNativeAdUnit(string adUnitId, string adTemplateId, 
                              Wedding wedding, Vendor vendor, 
                              IAdLoaderNativeDelegate adDelegate);
		void RecordImpression(string adUnitId);
		void HandleAdClick(string adUnitId, string adEntry);
		void LoadAdUnit(string adUnitId, IAdLoaderDelegate adLoaderDelegate);
    }
}

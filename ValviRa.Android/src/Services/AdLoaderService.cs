/*
 * Loads Google Ad Manager ads on Android and reports the results to shared code through delegates.
 * LoadNativeAdUnit requests a custom-format native ad, targeted by the wedding and vendor, and
 * keeps one NativeAdLoadedListener per ad unit id. That listener holds the loaded ad, so later
 * RecordImpression and HandleAdClick calls with the same id can report impressions and clicks on
 * it. They also log these to the log service and the business lookup event store. LoadAdUnit loads
 * a separate 1x1 view, and its outcome only tells its delegate true or false.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.AdManager;
using Android.Gms.Ads.NativeAd;
using Android.Runtime;
using Xamarin.Essentials;
using AndroidUri = Android.Net.Uri;
using UriPlatform = Android.Net.Uri;
using Xamarin.Forms;
using ValviRa.Interfaces;
using ValviRa.Model;
using Android.Views;
using Android.Widget;
using ValviRa.Helpers;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model.Server_Requests;
using ValviRa.Model.Extensions;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

[assembly: Dependency(typeof(ValviRa.Android.Services.AdLoaderService))]
namespace ValviRa.Android.Services
{
    public class AdLoaderService : IAdLoaderService
    {
        /// <summary>
        /// Maps each of the four known ad unit ids to the screen phrase used in logged action
        /// names. RecordImpression and HandleAdClick index it directly, so any other id throws
        /// KeyNotFoundException there.
        /// </summary>
        private readonly Dictionary<string, string> screenNames;

        /// <summary>
        /// Maps the same ad unit ids to the ad kind that appears in logged action names, such as
        /// "Sponsor Ad Unit appeared on Home tab".
        /// </summary>
        private readonly Dictionary<string, string> adUnitNames;

        /// <summary>
        /// Holds the newest listener per ad unit id. Each load replaces the entry, so impressions
        /// and clicks always refer to the most recently requested ad for that id.
        /// </summary>
        private readonly Dictionary<string, NativeAdLoadedListener> adLoadedListeners;

        /// <summary>
        /// Only the newest view is kept; each LoadAdUnit call replaces it.
        /// </summary>
        private AdManagerAdView vendorSearchEnabledAdView;

        private ILogService logService;
        /// <summary>
        /// Resolved from the DependencyService on first use and cached after that.
        /// </summary>
        public ILogService LogService => logService ?? (logService = DependencyService.Get<ILogService>());

        private IBusinessLookupEventLogStore businessLookupEventLogStore = null;
        private IBusinessLookupEventLogStore BusinessLookupEventLogStore =>
            businessLookupEventLogStore ?? (businessLookupEventLogStore = DependencyService.Get<IBusinessLookupEventLogStore>());

        public AdLoaderService()
        {
            screenNames = new Dictionary<string, string>
            {
                { Constants.HomeDfpAdUnitId, "on Home tab" },
                { Constants.HomeSuggestionAdUnitId, "on Home tab" },
                { Constants.TaskDetailSuggestionAdUnitId, "on Task detail" },
                { Constants.VendorDetailSuggestionAdUnitId, "on Vendor detail" }
            };

            adUnitNames = new Dictionary<string, string>
            {
                { Constants.HomeDfpAdUnitId, "Sponsor Ad Unit" },
                { Constants.HomeSuggestionAdUnitId, "Suggestion Ad Unit" },
                { Constants.TaskDetailSuggestionAdUnitId, "Suggestion Ad Unit" },
                { Constants.VendorDetailSuggestionAdUnitId, "Suggestion Ad Unit" }
            };

            adLoadedListeners = new Dictionary<string, NativeAdLoadedListener>();

            // MobileAds.RequestConfiguration is process-wide, so these test devices apply to every
            // ad request, including those made by LoadAdUnit.
            RequestConfiguration requestConfiguration = new RequestConfiguration.Builder()
                .SetTestDeviceIds(new List<string>
                {
                    "8B260693207D30AACDE9E8A66A41CFFB", // Android emulator
                    "B3EEABB8EE11C2BE770B684D95219ECB", // Workbench
                    "7B6823523244DC7433F2E41A0316E006" // Dev device
                })
                .Build();
            MobileAds.RequestConfiguration = requestConfiguration;
        }

        /// <summary>
        /// The result arrives asynchronously. NativeAdLoadedListener calls ShowAdUnit(true, ...) on
        /// success, AdEventListener calls ShowAdUnit(false, ...) on failure, and AdClickListener
        /// handles taps on the rendered ad.
        /// </summary>
        public void LoadNativeAdUnit(string adUnitId, string adTemplateId, Wedding wedding, Vendor vendor, IAdLoaderNativeDelegate adDelegate)
        {
            var adLoadedListener = new NativeAdLoadedListener(adDelegate, adUnitId);

            // Stored before the request starts, so the entry exists even if the ad never loads.
            // LoadedAd then stays null, and later impression and click calls neither touch an ad
            // nor log anything.
            adLoadedListeners[adUnitId] = adLoadedListener;

            var adClickListener = new AdClickListener(adDelegate);

            // The loader is built on MainActivity.Instance as its context.
            AdLoader adLoader = new AdLoader.Builder(MainActivity.Instance, adUnitId)
                .ForCustomFormatAd(adTemplateId, adLoadedListener, adClickListener)
                .WithAdListener(new AdEventListener(adDelegate, adUnitId))
                .Build();

            AdManagerAdRequest.Builder requestBuilder = new AdManagerAdRequest.Builder();
            // The user id is always sent. The location and vendor type keys below are added only
            // when their value is non-empty, so a null wedding or vendor simply leaves them out.
            requestBuilder.AddCustomTargeting("whId", Settings.UserId);
            if (!string.IsNullOrEmpty(wedding?.Country))
            {
                requestBuilder.AddCustomTargeting("weddingCountry", wedding.Country);
            }
            if (!string.IsNullOrEmpty(wedding?.Region))
            {
                requestBuilder.AddCustomTargeting("weddingRegion", wedding.Region);
            }
            if (!string.IsNullOrEmpty(wedding?.City))
            {
                requestBuilder.AddCustomTargeting("weddingCity", wedding.City);
            }
            if (!string.IsNullOrEmpty(vendor?.VendorTypeName))
            {
                requestBuilder.AddCustomTargeting("whVendorType", vendor.VendorTypeName);
            }
            // Sent as "1" only when a wedding exists and its IsPaid is true; a null or unpaid
            // wedding sends "0".
            requestBuilder.AddCustomTargeting("isWeddingPaid", wedding?.IsPaid == true ? "1" : "0");
            requestBuilder.AddCustomTargeting("daysSinceInstall", "5");
            requestBuilder.AddCustomTargeting("daysUntilWedding", "120");

            adLoader.LoadAd(requestBuilder.Build());
        }

        /// <summary>
        /// Precondition: LoadNativeAdUnit must have been called for adUnitId, or the listener
        /// lookup throws KeyNotFoundException. The id must also be one of the four mapped ids.
        /// Being async void, the caller cannot await the logging.
        /// </summary>
        public async void RecordImpression(string adUnitId)
        {
            NativeAdLoadedListener adListener = adLoadedListeners[adUnitId];
            // Does nothing until the ad has loaded, because LoadedAd is null before that.
            adListener?.LoadedAd?.RecordImpression();

            var screenName = screenNames[adUnitId];
            var adType = adUnitNames[adUnitId];
            var bizId = adListener?.LoadedAd?.GetText("BusinessLookupId");
            // Logging happens only once the ad has loaded and carries a BusinessLookupId asset. An
            // ad without one is still recorded with the SDK but is not logged.
            if (screenName != null && adType != null && bizId != null)
            {
                // For example, the home sponsor unit gives "Sponsor Ad Unit appeared on Home tab".
                var action = $"{adType} appeared {screenName}";

                var info = new BusinessInfo() { BusinessLookupId = bizId, SavedFrom = "businessLookup" };
                LogService.LogUserSpecialAction(action, info);
                // Nothing follows the insert, so ConfigureAwait(false) only avoids resuming on the
                // caller's context.
                await LogBusinessLookupEvent(bizId, action).ConfigureAwait(false);
            }
        }

        public async void HandleAdClick(string adUnitId, string adEntry)
        {
            NativeAdLoadedListener adListener = adLoadedListeners[adUnitId];
            // A null adEntry falls back to the "Title" asset, so the SDK is always told an asset
            // name for the click.
            adListener?.LoadedAd?.PerformClick(adEntry ?? "Title");

            var screenName = screenNames[adUnitId];
            var adType = adUnitNames[adUnitId];
            var bizId = adListener?.LoadedAd?.GetText("BusinessLookupId");
            if (screenName != null && adType != null && bizId != null)
            {
                // For a task detail suggestion this reads "Tapped on Suggestion Ad Unit on Task
                // detail".
                var action = $"Tapped on {adType} {screenName}";

                var info = new BusinessInfo() { BusinessLookupId = bizId, SavedFrom = "businessLookup" };
                LogService.LogUserSpecialAction(action, info);
                await LogBusinessLookupEvent(bizId, action).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes one sponsor event per logged impression or click, stamped with the local time and
        /// with the device and wedding person ids from Settings.
        /// </summary>
        private async Task LogBusinessLookupEvent(string businessLookupId, string eventName)
        {
            BusinessLookupEventLog entry = new BusinessLookupEventLog
            {
                businessLookupId = businessLookupId,
                deviceId = Settings.DeviceId,
                eventDate = DateTimeOffset.Now,
                eventName = eventName,
                isSponsor = true,
                savedFrom = "businessLookup",
                weddingPersonId = Settings.WeddingPersonId
            };
            await BusinessLookupEventLogStore.InsertAsync(entry);
        }


        /// <summary>
        /// Requests a 1x1 ad with no targeting. The outcome reaches adLoaderDelegate through
        /// AdLoadedListener: true on load, and false only on no fill.
        /// </summary>
        public void LoadAdUnit(string adUnitId, IAdLoaderDelegate adLoaderDelegate)
        {
            vendorSearchEnabledAdView = new AdManagerAdView(Xamarin.Essentials.Platform.CurrentActivity);
            vendorSearchEnabledAdView.SetAdSizes(new AdSize(1, 1));
            vendorSearchEnabledAdView.AdUnitId = adUnitId;
            vendorSearchEnabledAdView.AdListener = (new AdLoadedListener(adLoaderDelegate));
            AdManagerAdRequest.Builder requestBuilder = new AdManagerAdRequest.Builder();
            AdRequest request = requestBuilder.Build();
            vendorSearchEnabledAdView.LoadAd(request);
        }
    }

    /// <summary>
    /// Keeps the loaded ad so the service can later record impressions and forward clicks on it,
    /// and hands the ad's text assets to the delegate as AdContent.
    /// </summary>
    public class NativeAdLoadedListener : Java.Lang.Object, INativeCustomFormatAdOnCustomFormatAdLoadedListener
    {
        private readonly IAdLoaderNativeDelegate AdDelegate;
        private readonly string AdUnitId;

        private INativeCustomFormatAd loadedAd;
        public INativeCustomFormatAd LoadedAd => loadedAd;

        public NativeAdLoadedListener(IAdLoaderNativeDelegate adDelegate, string adUnitId)
        {
            AdDelegate = adDelegate;
            AdUnitId = adUnitId;
        }

        public void OnCustomFormatAdLoaded(INativeCustomFormatAd ad)
        {
            // Stored before the delegate is told, so an impression recorded from inside ShowAdUnit
            // already finds the ad.
            loadedAd = ad;

            AdContent adContent = new AdContent
            {
                AdUnitId = this.AdUnitId,
                Position = ad.GetText("Position"),
                Title = ad.GetText("Title"),
                Line1 = ad.GetText("Line1"),
                Line2 = ad.GetText("Line2"),
                Line3 = ad.GetText("Line3"),
                MainImageUrl = ad.GetText("MainImageUrl"),
                StyleAttributes = ad.GetText("StyleAttributes"),
                DetailText = ad.GetText("DetailText"),
            };
            AdDelegate.ShowAdUnit(true, adContent);
        }
    }

    /// <summary>
    /// Turns the load result of the LoadAdUnit view into true or false for its delegate, and logs
    /// each outcome as a system event.
    /// </summary>
    public class AdLoadedListener : AdListener
    {
        private ILogService logService;
        public ILogService LogService => logService ?? (logService = DependencyService.Get<ILogService>());

        private readonly IAdLoaderDelegate AdDelegate;

        public AdLoadedListener(IAdLoaderDelegate adDelegate)
        {
            AdDelegate = adDelegate;
        }

        public override async void OnAdLoaded()
        {
            base.OnAdLoaded();
            // The delegate is told before the log call is awaited, so logging does not delay it.
            AdDelegate?.AdUnitLoaded(true);
            await LogService.LogSystemEventAsync("DFP response show vendor search");
        }

        public override async void OnAdFailedToLoad(LoadAdError adError)
        {
            base.OnAdFailedToLoad(adError);

            // Only a no-fill response tells the delegate false. Any other error is logged, but the
            // delegate is not called at all.
            if (adError.Code == AdRequest.ErrorCodeNoFill)
            {
                await LogService.LogSystemEventAsync("DFP response do not show vendor search");
                AdDelegate?.AdUnitLoaded(false);
            }
            else
            {
                // Codes other than the three named ones are logged with an empty error name.
                var errorCode = "";
                if (adError.Code == AdRequest.ErrorCodeInternalError)
                    errorCode = "ErrorCodeInternalError";
                if (adError.Code == AdRequest.ErrorCodeNetworkError)
                    errorCode = "ErrorCodeNetworkError";
                if (adError.Code == AdRequest.ErrorCodeInvalidRequest)
                    errorCode = "ErrorCodeInvalidRequest";
                await LogService.LogSystemEventAsync("failed DFP for vendor search", errorCode);
            }
        }
    }

    public class AdClickListener : Java.Lang.Object, INativeCustomFormatAdOnCustomClickListener
    {
        private readonly IAdLoaderNativeDelegate AdDelegate;

        public AdClickListener(IAdLoaderNativeDelegate adDelegate)
        {
            AdDelegate = adDelegate;
        }

        public void OnCustomClick(INativeCustomFormatAd ad, string key)
        {
            var bizId = ad.GetText("BusinessLookupId");
            var url = ad.GetText("ClickthroughDisplayUrl");
            var displayProfile = ad.GetText("DisplayProfile");

            // A URL opens only when DisplayProfile is exactly "no". Any other value, including a
            // missing one, shows the in-app business profile instead. A URL that is not absolute
            // does nothing in this branch and does not fall back to the profile.
            if (displayProfile == "no" && !string.IsNullOrWhiteSpace(url))
            {
                if (Uri.TryCreate(url, UriKind.Absolute, out var clickUri))
                    _ = Launcher.OpenAsync(clickUri);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(bizId))
                {
                    AdDelegate?.DisplayBusiness(bizId);
                }
            }
        }
    }

    /// <summary>
    /// Handles failures only, since success is reported by NativeAdLoadedListener. The AdContent
    /// carries just the ad unit id, so the delegate can tell which unit failed.
    /// </summary>
    public class AdEventListener : AdListener
    {
        private readonly IAdLoaderNativeDelegate AdDelegate;
        private readonly string AdUnitId;
        public AdEventListener(IAdLoaderNativeDelegate adDelegate, string adUnitId)
        {
            AdDelegate = adDelegate;
            AdUnitId = adUnitId;
        }

        public override void OnAdFailedToLoad(LoadAdError adError)
        {
            var adContent = new AdContent { AdUnitId = AdUnitId };
            AdDelegate.ShowAdUnit(false, adContent);
        }
    }
}

// Stand-in for Google Mobile Ads (Xamarin.GooglePlayServices.Ads: Android.Gms.Ads, .AdManager, .NativeAd): the SDK
// initialises, and every ad request is answered on the main looper with a failure (no fill) to its ad listener.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Ads.NativeAd;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static bool IsInitialized { get; private set; }

        public static RequestConfiguration RequestConfiguration { get; set; }

        public static void Initialize(Context context) => IsInitialized = true;

        /// <summary>No ad request ever fills: the listener is told so on the main looper.</summary>
        internal static void AnswerNoFill(AdListener listener)
        {
            new Handler(Looper.MainLooper).Post(() =>
                listener?.OnAdFailedToLoad(new LoadAdError(AdRequest.ErrorCodeNoFill, "No fill.", "com.google.android.gms.ads")));
        }
    }

    [Register("com/google/android/gms/ads/RequestConfiguration", DoNotGenerateAcw = true)]
    public class RequestConfiguration : Java.Lang.Object
    {
        RequestConfiguration(IList<string> testDeviceIds)
        {
            TestDeviceIds = testDeviceIds;
        }

        public IList<string> TestDeviceIds { get; }

        public class Builder : Java.Lang.Object
        {
            IList<string> testDeviceIds = new List<string>();

            public Builder SetTestDeviceIds(IList<string> ids)
            {
                testDeviceIds = ids;
                return this;
            }

            public RequestConfiguration Build() => new RequestConfiguration(testDeviceIds);
        }
    }

    [Register("com/google/android/gms/ads/AdRequest", DoNotGenerateAcw = true)]
    public class AdRequest : Java.Lang.Object
    {
        public const int ErrorCodeInternalError = 0;
        public const int ErrorCodeInvalidRequest = 1;
        public const int ErrorCodeNetworkError = 2;
        public const int ErrorCodeNoFill = 3;
    }

    [Register("com/google/android/gms/ads/AdSize", DoNotGenerateAcw = true)]
    public sealed class AdSize : Java.Lang.Object
    {
        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    [Register("com/google/android/gms/ads/LoadAdError", DoNotGenerateAcw = true)]
    public sealed class LoadAdError : Java.Lang.Object
    {
        public LoadAdError(int code, string message, string domain)
        {
            Code = code;
            Message = message;
            Domain = domain;
        }

        public int Code { get; }

        public string Message { get; }

        public string Domain { get; }
    }

    [Register("com/google/android/gms/ads/AdListener", DoNotGenerateAcw = true)]
    public abstract class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded()
        {
        }

        public virtual void OnAdFailedToLoad(LoadAdError adError)
        {
        }
    }

    [Register("com/google/android/gms/ads/AdLoader", DoNotGenerateAcw = true)]
    public class AdLoader : Java.Lang.Object
    {
        readonly AdListener listener;

        AdLoader(AdListener listener)
        {
            this.listener = listener;
        }

        public void LoadAd(AdRequest adRequest) => MobileAds.AnswerNoFill(listener);

        public class Builder : Java.Lang.Object
        {
            AdListener listener;

            /// <summary>
            /// This stub ignores the context and the ad unit id; the SDK requests ads for that ad
            /// unit.
            /// </summary>
            public Builder(Context context, string adUnitId)
            {
            }

            /// <summary>
            /// The listeners are dropped here, so no custom-format ad or click ever reaches them;
            /// the SDK registers them for that format.
            /// </summary>
            public Builder ForCustomFormatAd(string customFormatId, INativeCustomFormatAdOnCustomFormatAdLoadedListener onCustomFormatAdLoadedListener,
                INativeCustomFormatAdOnCustomClickListener onCustomClickListener) => this;

            public Builder WithAdListener(AdListener listener)
            {
                this.listener = listener;
                return this;
            }

            public AdLoader Build() => new AdLoader(listener);
        }
    }
}

namespace Android.Gms.Ads.AdManager
{
    [Register("com/google/android/gms/ads/admanager/AdManagerAdRequest", DoNotGenerateAcw = true)]
    public sealed class AdManagerAdRequest : AdRequest
    {
        AdManagerAdRequest(IDictionary<string, string> customTargeting)
        {
            CustomTargeting = customTargeting;
        }

        public IDictionary<string, string> CustomTargeting { get; }

        public class Builder : Java.Lang.Object
        {
            readonly Dictionary<string, string> customTargeting = new Dictionary<string, string>();

            public Builder AddCustomTargeting(string key, string value)
            {
                customTargeting[key] = value;
                return this;
            }

            public AdManagerAdRequest Build() => new AdManagerAdRequest(customTargeting);
        }
    }

    [Register("com/google/android/gms/ads/admanager/AdManagerAdView", DoNotGenerateAcw = true)]
    public sealed class AdManagerAdView : Android.Views.ViewGroup
    {
        public AdManagerAdView(Context context) : base(context)
        {
        }

        public string AdUnitId { get; set; }

        public AdListener AdListener { get; set; }

        /// <summary>
        /// This stub ignores the sizes; the SDK sets the sizes the view may show.
        /// </summary>
        public void SetAdSizes(params AdSize[] adSizes)
        {
        }

        public void LoadAd(AdRequest adRequest) => MobileAds.AnswerNoFill(AdListener);
    }
}

namespace Android.Gms.Ads.NativeAd
{
    [Register("com/google/android/gms/ads/nativead/NativeCustomFormatAd", "", "Android.Gms.Ads.NativeAd.INativeCustomFormatAdInvoker")]
    public interface INativeCustomFormatAd : IJavaObject
    {
        string GetText(string assetName);

        void RecordImpression();

        void PerformClick(string assetName);
    }

    [Register("com/google/android/gms/ads/nativead/NativeCustomFormatAd$OnCustomFormatAdLoadedListener", "", "Android.Gms.Ads.NativeAd.INativeCustomFormatAdOnCustomFormatAdLoadedListenerInvoker")]
    public interface INativeCustomFormatAdOnCustomFormatAdLoadedListener : IJavaObject
    {
        void OnCustomFormatAdLoaded(INativeCustomFormatAd ad);
    }

    [Register("com/google/android/gms/ads/nativead/NativeCustomFormatAd$OnCustomClickListener", "", "Android.Gms.Ads.NativeAd.INativeCustomFormatAdOnCustomClickListenerInvoker")]
    public interface INativeCustomFormatAdOnCustomClickListener : IJavaObject
    {
        void OnCustomClick(INativeCustomFormatAd ad, string assetName);
    }
}

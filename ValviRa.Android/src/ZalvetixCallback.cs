/*
 * Receives the outcome of a Zalvetix SDK request on Android. On failure it writes the error to the
 * Android log and records a system event. On success it forwards a timeline summary's latest deep
 * link through the messaging service as a deferred deep link, then logs the hit's code parameter.
 * The timestamp of the last forwarded link is stored in Settings, so a given link is sent once.
 */
using Android.OS;
using Android.Runtime;
using Android.App;
using Android;
using Android.Content.PM;
using Xamarin.Forms;
using ValviRa;
using FormsToolkit;
using Com.Zalvetix.Sdk;
using ValviRa.DataStore;
using ValviRa.Helpers;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;

namespace ValviRa.Android
{

    public class ZalvetixCallback : Java.Lang.Object, ICallback
    {

        /// <summary>
        /// Because this is async void, callers cannot observe its exceptions, so the try/catch is
        /// the only error handling.
        /// </summary>
        public async void Error(Java.Lang.Throwable p0)
        {
            try
            {
                global::Android.Util.Log.Error("MainActivity", $"Zalvetix received error {p0}");
                ILogService service = Xamarin.Forms.DependencyService.Get<ILogService>();
                await service.LogSystemEventAsync("Zalvetix failed", null).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                global::Android.Util.Log.Error("MainActivity", $"Error logging Zalvetix  error {ex}");
            }
        }

        public async void Success(Java.Lang.Object result)
        {
            try
            {
            var summary = result as TimelineSummaryResponse;
            // A null result, a result that is not a TimelineSummaryResponse, an empty link or the
            // literal text "null" all skip the handling.
            if (!string.IsNullOrEmpty(summary?.LatestDeeplink) && summary.LatestDeeplink != "null")
            {
                global::Android.Util.Log.Debug("MainActivity", "got deep link " + summary.LatestDeeplink + " from zalvetix response");
                // Only newer links pass: with a stored value of 1000, a link at 1500 is handled,
                // but a link at 1000 is not.
                if (summary.LatestDeeplinkTimestamp.LongValue() > Settings.LatestHandledDeeplinkTimestamp)
                {
                    // When nothing has been handled yet and an auth token exists, the link is
                    // neither recorded nor sent.
                    if (Settings.LatestHandledDeeplinkTimestamp > 0 || string.IsNullOrEmpty(Settings.AuthToken))
                    {
                        Settings.LatestHandledDeeplinkTimestamp = summary.LatestDeeplinkTimestamp.LongValue();
                        MessagingService.Current.SendMessage<System.Uri>("deferred_deep_link", new System.Uri(summary.LatestDeeplink));
                    }
                }

                // Stays empty when HitParams is missing or lacks "code", and the event is logged
                // anyway.
                var code = "";
                if (summary.HitParams != null && summary.HitParams.ContainsKey("code"))
                {
                    code = summary.HitParams["code"];
                }
                ILogService service = Xamarin.Forms.DependencyService.Get<ILogService>();
                await service.LogSystemEventAsync("Zalvetix found deeplink", code).ConfigureAwait(false);
            }
            }
            catch (System.Exception ex)
            {
                global::Android.Util.Log.Error("MainActivity", $"Error handling Zalvetix result {ex}");
            }
        }
    }
}

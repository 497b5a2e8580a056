/*
 * Records app usage in a local SQLite-backed table, uploads it as one batch, and sends events to
 * Google Analytics and App Center. LogEventAsync filters by the app config, builds a UsageLogEntry
 * from its arguments and a fixed set of dictionary keys, and inserts it through the entry store.
 * PushAsync later reads every stored entry, sends them together as one UsageLog record and then
 * drops the table. Both call InitializeAsync first if needed, which registers the local store with
 * the log client's sync context. The stores are resolved through DependencyService on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.DataStore.Azure;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model.Server_Requests;
using Plugin.GoogleAnalytics;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Task = System.Threading.Tasks.Task;

[assembly: Dependency(typeof(ValviRa.Services.LogService))]
namespace ValviRa.Services
{
    public class LogService : ILogService
    {
        /// <summary>
        /// Set inside the lock before the sync context initialization is awaited, so a concurrent
        /// second caller returns at once while the first may still be initializing.
        /// </summary>
        public bool IsInitialized { get; private set; }

        const string Path = "logstore.db";
        readonly object locker = new object();

        private IUsageLogEntryStore usageLogEntryStore;
        private IUsageLogEntryStore UsageLogEntryStore => usageLogEntryStore ?? (usageLogEntryStore = DependencyService.Get<IUsageLogEntryStore>());

        private IStoreManager storeManager;
        private IStoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<IStoreManager>());

        /// <summary>
        /// An exception from reading the local entries propagates, because only the upload and the
        /// drop are inside the try.
        /// </summary>
        public async Task PushAsync()
        {
            if (!IsInitialized)
                await InitializeAsync();

            var entries = await UsageLogEntryStore.GetItemsAsync();

            var entriesList = new UsageLog() { entries = entries };
            try
            {
                // The whole batch goes out as a single JObject insert into the UsageLog table. The
                // local table is dropped only after that insert returns, so a failed upload skips
                // the drop and the entries read here remain stored.
                await MobileService.MobileServiceClient.GetTable("UsageLog").InsertAsync(Newtonsoft.Json.Linq.JObject.FromObject(entriesList));
                await UsageLogEntryStore.DropTableAsync();
            }
            catch {
                // discard logs if we fail to upload 
            }
        }

        /// <summary>
        /// Passing force re-creates and re-registers the local store even when it is already
        /// initialized. The store is built under the lock, but the async sync context setup runs
        /// outside it because await is not allowed inside a lock.
        /// </summary>
        public async Task InitializeAsync(bool force = false)
        {
            MobileServiceSQLiteStore localStore;
            lock (locker)
            {
                if (IsInitialized && !force)
                    return;

                IsInitialized = true;

                localStore = new MobileServiceSQLiteStore(Path);
                localStore.DefineTable<UsageLogEntry>();
                
            }
            await MobileService.MobileServiceLogClient.SyncContext.InitializeAsync(localStore).ConfigureAwait(false);
        }

        public async Task LogEventAsync(string desc, string type = null, IDictionary dictionary = null, int level = 0)
        {
            var config = ValviRa.Services.ConfigService.AppConfig;

            if (dictionary == null)
                dictionary = new Dictionary<string, string>();

            // Both parts are false when AppConfig is null, so nothing is logged. With logLevel 2,
            // a call at level 3 is dropped and a call at level 0 is kept.
            if (config?.isLogging == true && (config?.logLevel) >= level)
            {
                var entry = new UsageLogEntry
                {
                    deviceId = Settings.DeviceId,
                    weddingId = Settings.WeddingId,
                    description = desc,
                    status = type,
                    deviceTime = DateTimeOffset.Now
                };

                if (Equals(type, "Resolved"))
                {
                    entry.resolved = true;
                }

                // The previous logged description is copied into this entry and then replaced.
                // Filtered-out calls never reach this line, so they leave LastEvent unchanged.
                entry.lastUserEvent = Settings.LastEvent;
                Settings.LastEvent = desc;

                // Values are read with as-casts. A value that is not a boxed int, such as the
                // string "500", leaves errorCode null instead of throwing, and the same applies to
                // the other keys.
                if (dictionary.Contains("errorCode"))
                {
                    entry.errorCode = dictionary["errorCode"] as int?;
                }
                if (dictionary.Contains("httpStatus"))
                {
                    entry.httpStatus = dictionary["httpStatus"] as int?;
                }
                if (dictionary.Contains("url"))
                {
                    entry.url = dictionary["url"] as string;
                }
                if (dictionary.Contains("requestBody"))
                {
                    var requestBody = dictionary["requestBody"] as string;

                    // A null body or one longer than MAX_LOG_ENTRY_SIZE is dropped whole rather
                    // than truncated, because a lifted comparison with null is false. The request
                    // body is stored in the attributes field.
                    if (requestBody?.Length <= MAX_LOG_ENTRY_SIZE)
                    {
                        entry.attributes = requestBody;
                    }
                }
                if (dictionary.Contains("responseBody"))
                {
                    var responseBody = dictionary["responseBody"] as string;

                    if (responseBody?.Length <= MAX_LOG_ENTRY_SIZE)
                    {
                        entry.responseBody = responseBody;
                    }
                }
                if (dictionary.Contains("action"))
                {
                    entry.action = dictionary["action"] as string;
                }
                if (dictionary.Contains("errorId"))
                {
                    entry.errorId = dictionary["errorId"] as string;
                }
                if (dictionary.Contains("transactionId"))
                {
                    entry.transactionId = dictionary["transactionId"] as string;
                }

                // Initialization happens only after filtering, so calls that log nothing never
                // touch the local store.
                if (!IsInitialized)
                    await InitializeAsync();

                await UsageLogEntryStore.InsertAsync(entry);
            }
        }
         
        const int MAX_LOG_ENTRY_SIZE = 60000;
                    
        public async Task LogSystemEventAsync(string name, string label = null)
        {
            // Sent to Google Analytics regardless of config, while the local entry is still
            // subject to the debug-level filter.
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("System", name, label);
            await LogEventAsync(name, "System Event", null, AppConfiguration.WHLogLevelDebug);
        }

        public async Task LogSessionStartAsync()
        {
            // Any 'b' in the version string selects the beta label: "2.4.0b3" logs "Beta Session
            // Start", while "2.4.0" logs "Session Start".
            if (Xamarin.Essentials.AppInfo.VersionString.Contains("b"))
                await LogSystemEventAsync("Beta Session Start");
            else
                await LogSystemEventAsync("Session Start");
        }

        public async Task InitGoogleAnalyticsAsync()
        {
            // If any of the three ids is missing, nothing is set, not even the tracker's UserId.
            if (string.IsNullOrEmpty(Settings.UserId) || string.IsNullOrEmpty(Settings.WeddingId) || string.IsNullOrEmpty(Settings.WeddingPersonId))
                return;

            GoogleAnalytics.Current.Tracker.UserId = Settings.UserId;

            var wedding = await StoreManager.WeddingStore.GetItemAsync(Settings.WeddingId);
            var weddingPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);

            GoogleAnalytics.Current.Tracker.SetCustomDimension(7, Settings.IsEmailVerified ? "Verified" : "Unverified");
            // A null wedding or wedding person falls back to "Free", "None" and "No" in these
            // dimensions.
            GoogleAnalytics.Current.Tracker.SetCustomDimension(8, (wedding?.IsPaid ?? false) ? "Premium" : "Free");
            GoogleAnalytics.Current.Tracker.SetCustomDimension(9, weddingPerson?.WeddingRole ?? "None");
            GoogleAnalytics.Current.Tracker.SetCustomDimension(10, weddingPerson?.IsWeddingOwner == true ? "Yes" : "No");

            // This default covers mixed roles and a null wedding. Role1 1 with Role2 2 stays
            // "Dress Tux", and only two 1s or two 2s change it.
            var marriedIn = "Dress Tux";
            if (wedding?.Role1 == 1 && wedding.Role2 == 1)
                marriedIn = "Dress Dress";
            else if (wedding?.Role1 == 2 && wedding.Role2 == 2)
                marriedIn = "Tux Tux";

            GoogleAnalytics.Current.Tracker.SetCustomDimension(11, marriedIn);
            GoogleAnalytics.Current.Tracker.SetCustomDimension(15, Settings.UserId);
        }

        public void LogUserAction(string action)
        {
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("User Action", action);
            Analytics.TrackEvent(action);
        }

        public void LogUserSpecialAction(string action, BusinessInfo businessInfo, string vendorType, GeoNamesLocation searchLocation = null, int? resultRowNumber = null)
        {
            // A null businessInfo or searchLocation sets these dimensions to null instead of
            // skipping them.
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(1, businessInfo?.Name);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(2, businessInfo?.BusinessLookupId);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(3, businessInfo?.YelpId2);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(4, vendorType);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(5, searchLocation?.Name);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(6, searchLocation?.AdminCode1);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(12, businessInfo?.SavedFrom);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(13, businessInfo?.City);
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomDimension(14, businessInfo?.Region);

            if (resultRowNumber.HasValue)
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SetCustomMetric(2, resultRowNumber.Value);

            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("User Action", action);
        }
    }
}

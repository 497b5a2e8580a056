using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Helpers
{
    /// <summary>
    /// The app's settings, kept on the device by the settings plugin. Each value has its own key;
    /// reading a value never stored gives its default.
    /// </summary>
    public static class Settings
    {
        static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// The app's backend; the runner and the tests point it at the backend stand-in.
        /// </summary>
        public static string BackendUrl
        {
            get => AppSettings.GetValueOrDefault("backend_url", "https://app-backend.example");
            set => AppSettings.AddOrUpdateValue("backend_url", value);
        }

        /// <summary>
        /// Host of the remote configuration (the wedding news JSON).
        /// </summary>
        public static string AppNewsUrl
        {
            get => AppSettings.GetValueOrDefault("app_news_url", "https://www.appnews.example");
            set => AppSettings.AddOrUpdateValue("app_news_url", value);
        }

        /// <summary>
        /// The session of the signed-in account, as the login reply gave it.
        /// </summary>
        public static string AuthToken
        {
            get => AppSettings.GetValueOrDefault("auth_token", string.Empty);
            set => AppSettings.AddOrUpdateValue("auth_token", value);
        }

        public static string UserId
        {
            get => AppSettings.GetValueOrDefault("user_id", string.Empty);
            set => AppSettings.AddOrUpdateValue("user_id", value);
        }

        public static string Email
        {
            get => AppSettings.GetValueOrDefault("email", string.Empty);
            set => AppSettings.AddOrUpdateValue("email", value);
        }

        public static string FirstName
        {
            get => AppSettings.GetValueOrDefault("first_name", string.Empty);
            set => AppSettings.AddOrUpdateValue("first_name", value);
        }

        public static string LastName
        {
            get => AppSettings.GetValueOrDefault("last_name", string.Empty);
            set => AppSettings.AddOrUpdateValue("last_name", value);
        }

        public static string Phone
        {
            get => AppSettings.GetValueOrDefault("phone", string.Empty);
            set => AppSettings.AddOrUpdateValue("phone", value);
        }

        public static string AvatarUrl
        {
            get => AppSettings.GetValueOrDefault("avatar_url", string.Empty);
            set => AppSettings.AddOrUpdateValue("avatar_url", value);
        }

        public static bool IsEmailVerified
        {
            get => AppSettings.GetValueOrDefault("is_email_verified", false);
            set => AppSettings.AddOrUpdateValue("is_email_verified", value);
        }

        /// <summary>
        /// The weddings of the account, kept as JSON.
        /// </summary>
        public static List<WeddingInfo> WeddingInfos
        {
            get => JsonConvert.DeserializeObject<List<WeddingInfo>>(AppSettings.GetValueOrDefault("wedding_infos", string.Empty)) ?? new List<WeddingInfo>();
            set => AppSettings.AddOrUpdateValue("wedding_infos", JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// The loaded wedding and the signed-in account's person in it.
        /// </summary>
        public static string WeddingId
        {
            get => AppSettings.GetValueOrDefault("wedding_id", string.Empty);
            set => AppSettings.AddOrUpdateValue("wedding_id", value);
        }

        public static string WeddingPersonId
        {
            get => AppSettings.GetValueOrDefault("wedding_person_id", string.Empty);
            set => AppSettings.AddOrUpdateValue("wedding_person_id", value);
        }

        public static bool CanAccessPayments
        {
            get => AppSettings.GetValueOrDefault("can_access_payments", false);
            set => AppSettings.AddOrUpdateValue("can_access_payments", value);
        }

        public static bool IsPaymentSetupComplete
        {
            get => AppSettings.GetValueOrDefault("is_payment_setup_complete", false);
            set => AppSettings.AddOrUpdateValue("is_payment_setup_complete", value);
        }

        public static string CurrencyCode
        {
            get => AppSettings.GetValueOrDefault("currency_code", string.Empty);
            set => AppSettings.AddOrUpdateValue("currency_code", value);
        }

        /// <summary>
        /// Whether the loaded wedding has been synced in full, and when.
        /// </summary>
        public static bool HasSyncedData
        {
            get => AppSettings.GetValueOrDefault("has_synced_data", false);
            set => AppSettings.AddOrUpdateValue("has_synced_data", value);
        }

        public static DateTime LastSync
        {
            get => AppSettings.GetValueOrDefault("last_sync", DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue("last_sync", value);
        }

        /// <summary>
        /// This installation: its id, push token, first start and number of starts.
        /// </summary>
        public static string DeviceId
        {
            get => AppSettings.GetValueOrDefault("device_id", string.Empty);
            set => AppSettings.AddOrUpdateValue("device_id", value);
        }

        public static string PushToken
        {
            get => AppSettings.GetValueOrDefault("push_token", string.Empty);
            set => AppSettings.AddOrUpdateValue("push_token", value);
        }

        public static DateTime InstallDate
        {
            get => AppSettings.GetValueOrDefault("install_date", DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue("install_date", value);
        }

        public static int UseCount
        {
            get => AppSettings.GetValueOrDefault("use_count", 0);
            set => AppSettings.AddOrUpdateValue("use_count", value);
        }

        /// <summary>
        /// The last logged event, carried by the next log entry.
        /// </summary>
        public static string LastEvent
        {
            get => AppSettings.GetValueOrDefault("last_event", string.Empty);
            set => AppSettings.AddOrUpdateValue("last_event", value);
        }

        /// <summary>
        /// State of the data sanity check between sessions; null type and status mean none.
        /// </summary>
        public static bool SanityCheckNeeded
        {
            get => AppSettings.GetValueOrDefault("sanity_check_needed", false);
            set => AppSettings.AddOrUpdateValue("sanity_check_needed", value);
        }

        public static string SanityCheckType
        {
            get => AppSettings.GetValueOrDefault("sanity_check_type", null);
            set => AppSettings.AddOrUpdateValue("sanity_check_type", value);
        }

        public static string SanityCheckEndSessionStatus
        {
            get => AppSettings.GetValueOrDefault("sanity_check_end_session_status", null);
            set => AppSettings.AddOrUpdateValue("sanity_check_end_session_status", value);
        }

        public static int SanityCheckCount
        {
            get => AppSettings.GetValueOrDefault("sanity_check_count", 0);
            set => AppSettings.AddOrUpdateValue("sanity_check_count", value);
        }

        /// <summary>
        /// The remote configuration as last loaded, and what it says.
        /// </summary>
        public static string WeddingNewsConfig
        {
            get => AppSettings.GetValueOrDefault("wedding_news_config", string.Empty);
            set => AppSettings.AddOrUpdateValue("wedding_news_config", value);
        }

        public static string WifiIpAddress
        {
            get => AppSettings.GetValueOrDefault("wifi_ip_address", string.Empty);
            set => AppSettings.AddOrUpdateValue("wifi_ip_address", value);
        }

        public static bool IsVendorSearchEnabled
        {
            get => AppSettings.GetValueOrDefault("is_vendor_search_enabled", false);
            set => AppSettings.AddOrUpdateValue("is_vendor_search_enabled", value);
        }

        /// <summary>
        /// The tab last chosen on the vendor and guest lists.
        /// </summary>
        public static int VendorListCookie
        {
            get => AppSettings.GetValueOrDefault("vendor_list_cookie", 0);
            set => AppSettings.AddOrUpdateValue("vendor_list_cookie", value);
        }

        public static int GuestPartyListCookie
        {
            get => AppSettings.GetValueOrDefault("guest_party_list_cookie", 0);
            set => AppSettings.AddOrUpdateValue("guest_party_list_cookie", value);
        }

        /// <summary>
        /// Time of the last deferred deep link handled.
        /// </summary>
        public static long LatestHandledDeeplinkTimestamp
        {
            get => AppSettings.GetValueOrDefault("latest_handled_deeplink_timestamp", 0);
            set => AppSettings.AddOrUpdateValue("latest_handled_deeplink_timestamp", value);
        }
    }
}

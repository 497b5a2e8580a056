/*
 * Gathers device facts and reports them to the server. It tracks the install date and use count in
 * Settings. It registers the push token only for a signed-in user. It inserts a device snapshot
 * into the "Devices" table, combining Settings, the cached app configuration, the vendor search
 * location, the next task and platform details. Server errors in both calls are swallowed.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Connectivity;
using Newtonsoft.Json;
using ValviRa.Helpers;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using System.Globalization;
using ValviRa.DataStore.Abstractions;

[assembly: Dependency(typeof(ValviRa.Services.DeviceService))]
namespace ValviRa.Services
{
    public class DeviceService : IDeviceService
    {
        private IWeddingPersonStore weddingPersonStore;
        /// <summary>
        /// Both stores are resolved from DependencyService on first use and cached.
        /// </summary>
        private IWeddingPersonStore WeddingPersonStore => weddingPersonStore ?? (weddingPersonStore = DependencyService.Get<IWeddingPersonStore>());

        private ITaskStore taskStore;
        private ITaskStore TaskStore => taskStore ?? (taskStore = DependencyService.Get<ITaskStore>());

        public void SetInstallDateAndUseCount()
        {
            // MinValue marks an unset date, so the install date is written once and each call adds
            // one to the count.
            if (Settings.InstallDate == DateTime.MinValue)
            {
                Settings.InstallDate = DateTime.Now;
            }
            Settings.UseCount++;
        }

        public async Task RegisterTokenForNotificationsAsync(string token)
        {
            PushTokenRegistrationRequest pushForm = new PushTokenRegistrationRequest
            {
                deviceToken = token,
                platform = Device.RuntimePlatform == Device.iOS ? "ios" : "android"
            };
            // Sent only when a user id is stored and the token is non-empty. Errors are ignored.
            if (!string.IsNullOrEmpty(Settings.UserId) && !string.IsNullOrEmpty(token))
            {
                try
                {
                    await MobileService.MobileServiceClient.InvokeApiAsync<PushTokenRegistrationRequest, JObject>("registerpushtoken", pushForm);
                }
                catch (Exception)
                {
                }
            }
        }

        public async Task<bool> SetUpAndSendDeviceInfoAsync()
        {
            // Null when no configuration has been loaded, which leaves the IP and IP-country
            // fields null.
            AppConfiguration appConfig = ConfigService.AppConfig;
            GeoNamesLocation vendorSearchLocation = await WeddingPersonStore.VendorSearchLocation();
            var nextTask = await TaskStore.GetNextTaskAsync(false);
            // The offset is in seconds, for example UTC+05:30 gives 19800 and UTC-05:00 gives
            // -18000. The app version joins VersionString and BuildString with a dot.
            ValviRa.Model.DeviceInfo device = new ValviRa.Model.DeviceInfo
            {
                deviceId = Settings.DeviceId,
                weddingId = Settings.WeddingId,
                accountId = Settings.UserId,
                installDateAndTime = Settings.InstallDate,
                os = Xamarin.Essentials.DeviceInfo.Platform.ToString(),
                osVersion = Xamarin.Essentials.DeviceInfo.VersionString,
                deviceType = Xamarin.Essentials.DeviceInfo.Model,
                language = CultureInfo.CurrentUICulture.Name, // get device language, etc.
                                                              // don't send timestamp for first time registration; we'll use the server's timestamp
                ipAddress = appConfig?.ip,
                wifiIpAddress = Settings.WifiIpAddress,
                countryFromIpAddress = appConfig?.countryAbbreviation,
                timezone = TimeZoneInfo.Local.DisplayName,
                // calculate time offset in seconds
                timezoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds,
                // save vendorSearchLocation
                vendorSearchCity = vendorSearchLocation?.Name,
                vendorSearchRegion = vendorSearchLocation?.RegionName,
                vendorSearchCountry = vendorSearchLocation?.CountryCode,
                vendorSearchLatitude = vendorSearchLocation?.Lat,
                vendorSearchLongitude = vendorSearchLocation?.Lng,
                pushToken = Settings.PushToken,
                appVersion = AppInfo.VersionString + "." + AppInfo.BuildString,
                nextTaskToDo = nextTask?.Name,
                useCount = Settings.UseCount
            };
            // Untyped table: the device object is converted to a JObject and inserted as a new row
            // on each call.
            IMobileServiceTable table = MobileService.MobileServiceClient.GetTable("Devices");
            try
            {
                await table.InsertAsync(JObject.FromObject(device));
            }
            catch (Exception)
            {
            }
            // True even when the insert failed.
            return true;
        }

    }
}

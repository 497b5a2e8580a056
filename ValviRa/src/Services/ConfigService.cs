/*
 * Loads the app configuration JSON and decides whether vendor search is shown. LoadConfigAsync
 * fetches the configuration, keeping the raw text in Settings and the parsed object in a static
 * field. AppConfig falls back to parsing that stored text after a restart.
 * ShouldShowVendorSearchAsync uses the configured country list when the current wedding has a
 * country. Otherwise it uses a flag written by the ad-unit callback.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Settings;
using Plugin.Connectivity;
using Newtonsoft.Json;
using ValviRa.Helpers;
using System.Linq;
using ValviRa.DataStore.Abstractions;
using ValviRa.Interfaces;
using System.Globalization;

[assembly: Dependency(typeof(ValviRa.Services.ConfigService))]
namespace ValviRa.Services
{
    public class ConfigService : IConfigService, IAdLoaderDelegate
    {
        private IWeddingStore weddingStore;
        private IWeddingStore WeddingStore => weddingStore ?? (weddingStore = DependencyService.Get<IWeddingStore>());

        /// <summary>
        /// Returns without change when offline. Any failure is swallowed, keeping the previous
        /// configuration.
        /// </summary>
        public async Task LoadConfigAsync()
        {
            // check for a connection
            if (!CrossConnectivity.Current.IsConnected)
            {
                return;
            }

            try
            {
                HttpClient client = new HttpClient {};

                // Two-letter language code of the UI culture, such as "en".
                string langUID = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

                // The ts value comes from the current time in file-time ticks, so every request
                // URL differs.
                string url = string.Format(Settings.AppNewsUrl + "/app/v{0}/wedding-news-json.php?ts={1}&deviceId={2}&lang={3}", AppInfo.VersionString, DateTimeOffset.Now.ToFileTime(), Settings.DeviceId, langUID);
                var result = await client.GetAsync(new Uri(url));
                var configString = await result.Content.ReadAsStringAsync();

                // The HTTP status is not checked. A body that fails to parse throws and is
                // ignored, and a body that parses to null leaves the stored config unchanged.
                var tmp = JsonConvert.DeserializeObject<AppConfiguration>(configString);

                if (tmp != null)
                {
                    Settings.WeddingNewsConfig = configString;
                    appConfig = tmp;

                    // The WiFi address is only updated while on WiFi, so it keeps the last WiFi
                    // value otherwise.
                    if (CrossConnectivity.Current.ConnectionTypes.ToList().Contains(Plugin.Connectivity.Abstractions.ConnectionType.WiFi)) {
                        Settings.WifiIpAddress = appConfig.ip;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Static, so it is shared by every instance. It is set by LoadConfigAsync or lazily by
        /// AppConfig.
        /// </summary>
        private static AppConfiguration appConfig;
        public static AppConfiguration AppConfig
        {
            get
            {
                if (appConfig == null)
                {
                    if (!String.IsNullOrEmpty(Settings.WeddingNewsConfig))
                    {
                        try
                        {
                            appConfig = JsonConvert.DeserializeObject<AppConfiguration>(Settings.WeddingNewsConfig);
                        }
                        catch
                        {
                            // Unparseable stored text is cleared so later reads skip it. AppConfig
                            // then stays null until a load succeeds.
                            Settings.WeddingNewsConfig = null;
                        }
                    }
                }
                return appConfig;
            }
        }

        public async Task<bool> ShouldShowVendorSearchAsync()
        {
            var wedding = await WeddingStore.GetItemAsync(Settings.WeddingId);
            var country = wedding?.Country;
            bool visible;

            // Example: country "FR" with the list ["US","FR"] gives true. A null config or a
            // missing list gives false. The match is exact and case-sensitive.
            if (country != null)
            {
                if (AppConfig == null || AppConfig.showVendorBrowseCountries?.Contains(country) != true)
                {
                    visible = false;
                }
                else
                {
                    visible = true;
                }
            }
            else
            {
                // With no wedding country, the flag set by AdUnitLoaded decides.
                if (Settings.IsVendorSearchEnabled == false)
                {
                    visible = false;
                }
                else
                {
                    visible = true;
                }
            }


            return visible;
        }

        /// <summary>
        /// Resolved when the instance is constructed.
        /// </summary>
        private readonly IAdLoaderService adLoaderService = DependencyService.Get<IAdLoaderService>();

        public void LoadVendorSearchEnabledAdUnit()
        {
            // The result arrives later through AdUnitLoaded on this object.
            adLoaderService.LoadAdUnit("/YOUR_NETWORK_CODE/VendorSearchEnabled-prod", this);
        }

        public void AdUnitLoaded(bool visible)
        {
                // Stored for ShouldShowVendorSearchAsync to read when the wedding has no country.
                Settings.IsVendorSearchEnabled = visible;
        }
    }
}

/*
 * Holds two lazily created static clients. The main client is built from the saved backend URL
 * with a request handler, and a separate log client has no handler and no user. Creating the main
 * client restores the saved login once through InitUser.
 */
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using System.Net.Http.Headers;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Helpers;
using ValviRa.Model;
using Xamarin.Forms;

namespace ValviRa.Services
{
    public static class MobileService
    {
        static MobileServiceClient _mobileServiceClient;
        static MobileServiceClient _mobileServiceLogClient;

        public static MobileServiceClient MobileServiceClient
        {
            get
            {
                if (_mobileServiceClient != null)
                    return _mobileServiceClient;

                _mobileServiceClient = new MobileServiceClient(
                    Settings.BackendUrl,
                    new WeddingIdRequestHandler());

                InitUser();

                return _mobileServiceClient;
            }
        }

        public static MobileServiceClient MobileServiceLogClient
        {
            get
            {
                if (_mobileServiceLogClient != null)
                    return _mobileServiceLogClient;

                _mobileServiceLogClient = new MobileServiceClient(
                    "https://127.0.0.1"
                    );

                return _mobileServiceLogClient;
            }
        }

        /// <summary>
        /// Reads the field rather than the property, so the main client must already exist; if it
        /// does not, the null access throws an exception this catch does not handle. An
        /// InvalidTokenException clears the saved token and user id so those credentials are not
        /// reused.
        /// </summary>
        public static void InitUser()
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.AuthToken) && !string.IsNullOrEmpty(Settings.UserId))
                {
                    _mobileServiceClient.CurrentUser = new MobileServiceUser(Settings.UserId) { MobileServiceAuthenticationToken = Settings.AuthToken };
                }
            }
            catch(InvalidTokenException)
            {
                Settings.AuthToken = string.Empty;
                Settings.UserId = string.Empty;
            }
        }
    }
}

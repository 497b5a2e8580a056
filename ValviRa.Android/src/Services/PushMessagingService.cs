using Android.App;
using Firebase.Messaging;
using ValviRa.Helpers;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.Android.Services
{
    /// <summary>
    /// Receives the device's push token from Firebase: it is kept for the device record and, when
    /// someone is signed in, registered with the backend.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushMessagingService : FirebaseMessagingService
    {
        public override async void OnNewToken(string token)
        {
            Settings.PushToken = token;
            await DependencyService.Get<IDeviceService>().RegisterTokenForNotificationsAsync(token);
        }
    }
}

// Stand-in for Xamarin.Essentials (its Android build) as the Android head and the shared code call it: the
// platform's current activity, app and device info, permissions (asked through the activity, as on Android),
// the current location and its address (from DeviceData), and the launcher (an ACTION_VIEW intent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly Dictionary<int, TaskCompletionSource<Permission[]>> requests = new Dictionary<int, TaskCompletionSource<Permission[]>>();
        static int nextRequestCode = 1000;

        public static Activity CurrentActivity { get; private set; }

        internal static Context AppContext => Android.App.Application.Context;

        /// <summary>
        /// The bundle is ignored and the activity is set only here, so CurrentActivity stays this
        /// activity. Xamarin.Essentials also registers lifecycle callbacks so that it follows later
        /// activities.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            TaskCompletionSource<Permission[]> tcs;
            lock (requests)
            {
                if (!requests.TryGetValue(requestCode, out tcs))
                    return;
                requests.Remove(requestCode);
            }
            tcs.TrySetResult(grantResults);
        }

        internal static Task<Permission[]> RequestPermissionsAsync(string[] permissions)
        {
            var activity = CurrentActivity ?? throw new NullReferenceException("The current Activity can not be detected. Ensure that you have called Init in your Activity or Application class.");
            var tcs = new TaskCompletionSource<Permission[]>();
            int code;
            lock (requests)
            {
                code = nextRequestCode++;
                requests[code] = tcs;
            }
            activity.RequestPermissions(permissions, code);
            return tcs.Task;
        }
    }

    public static class AppInfo
    {
        static PackageInfo Package => Platform.AppContext.PackageManager.GetPackageInfo(Platform.AppContext.PackageName, PackageInfoFlags.None);

        public static string VersionString => Package.VersionName;

        public static string BuildString => Package.LongVersionCode.ToString();
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name ?? "";
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string VersionString => Build.VERSION.Release;

        public static string Model => Build.Model;
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted,
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        internal static async Task EnsureGrantedAsync<TPermission>() where TPermission : BasePermission, new()
        {
            if (await CheckStatusAsync<TPermission>() != PermissionStatus.Granted)
                throw new PermissionException($"{typeof(TPermission).Name} permission was not granted: {PermissionStatus.Denied}");
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        /// <summary>A permission made of Android runtime permissions: granted when all of them are.</summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            public virtual string[] RequiredPermissions => new string[0];

            public override Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(RequiredPermissions.All(DeviceData.IsGranted) ? PermissionStatus.Granted : PermissionStatus.Denied);

            public override async Task<PermissionStatus> RequestAsync()
            {
                if (await CheckStatusAsync() == PermissionStatus.Granted)
                    return PermissionStatus.Granted;
                var results = await Platform.RequestPermissionsAsync(RequiredPermissions);
                return results.All(r => r == Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            public override string[] RequiredPermissions => new[]
            {
                "android.permission.ACCESS_COARSE_LOCATION",
                "android.permission.ACCESS_FINE_LOCATION",
            };
        }

        public class ContactsRead : BasePlatformPermission
        {
            public override string[] RequiredPermissions => new[]
            {
                "android.permission.READ_CONTACTS",
            };
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>Great-circle distance in kilometres.</summary>
        internal double KilometersTo(Location other)
        {
            const double r = 6371;
            double Rad(double d) => d * Math.PI / 180;
            var dLat = Rad(other.Latitude - Latitude);
            var dLon = Rad(other.Longitude - Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(Rad(Latitude)) * Math.Cos(Rad(other.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * r * Math.Asin(Math.Sqrt(a));
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string AdminArea { get; set; }

        public string Locality { get; set; }

        public string Thoroughfare { get; set; }

        public string PostalCode { get; set; }
    }

    public static class Geolocation
    {
        public static async Task<Location> GetLastKnownLocationAsync()
        {
            await Permissions.EnsureGrantedAsync<Permissions.LocationWhenInUse>();
            return DeviceData.Location;
        }

        /// <summary>
        /// Returns the same stored location as GetLastKnownLocationAsync. Xamarin.Essentials asks
        /// the platform for a fresh fix instead.
        /// </summary>
        public static async Task<Location> GetLocationAsync()
        {
            await Permissions.EnsureGrantedAsync<Permissions.LocationWhenInUse>();
            return DeviceData.Location;
        }
    }

    public static class Geocoding
    {
        /// <summary>The addresses the device's geocoder knows within a kilometre of the location.</summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
        {
            // The only candidate is the one placemark held in DeviceData. Xamarin.Essentials asks
            // the Android geocoder instead.
            var place = DeviceData.Placemark;
            IEnumerable<Placemark> found = place?.Location != null && place.Location.KilometersTo(location) <= 1
                ? new[] { place }
                : new Placemark[0];
            return Task.FromResult(found);
        }
    }

    public static class Launcher
    {
        /// <summary>Hands the URI to the app that views it (browser, dialer, mail …).</summary>
        public static Task OpenAsync(Uri uri)
        {
            Platform.AppContext.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.AbsoluteUri)));
            return Task.CompletedTask;
        }
    }
}

// Stand-in for the Android device (Mono.Android): the application, its contexts and its data folder, and the
// device's own data. The device runner creates the Application with the app's data folder (stand-ins keep their
// files under Context.FilesDir) and hands the device's data to DeviceData. What the app starts in another app
// (calendar, browser, dialer, mail, store page, gallery) is listed in Context.StartedActivities and raised
// through Context.ActivityStarted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Newtonsoft.Json.Linq;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";

        static readonly List<Intent> startedActivities = new List<Intent>();

        /// <summary>Raised for every activity the app starts: the intent handed to another app (or to itself).</summary>
        public static event EventHandler<Intent> ActivityStarted;

        /// <summary>Every intent the app has started an activity with, oldest first.</summary>
        public static IReadOnlyList<Intent> StartedActivities
        {
            get
            {
                lock (startedActivities)
                {
                    return startedActivities.ToList();
                }
            }
        }

        internal static void OnActivityStarted(Context sender, Intent intent)
        {
            lock (startedActivities)
            {
                startedActivities.Add(intent);
            }
            ActivityStarted?.Invoke(sender, intent);
        }

        public abstract Java.IO.File FilesDir { get; }

        public abstract Resources Resources { get; }

        public abstract AssetManager Assets { get; }

        public abstract ContentResolver ContentResolver { get; }

        public abstract Context ApplicationContext { get; }

        public abstract string PackageName { get; }

        public abstract PackageManager PackageManager { get; }

        public abstract Java.Lang.Object GetSystemService(string name);

        public abstract void StartActivity(Intent intent);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context @base)
        {
            BaseContext = @base;
        }

        public Context BaseContext { get; }

        public override Java.IO.File FilesDir => BaseContext.FilesDir;

        public override Resources Resources => BaseContext.Resources;

        public override AssetManager Assets => BaseContext.Assets;

        public override ContentResolver ContentResolver => BaseContext.ContentResolver;

        public override Context ApplicationContext => BaseContext.ApplicationContext;

        public override string PackageName => BaseContext.PackageName;

        public override PackageManager PackageManager => BaseContext.PackageManager;

        public override Java.Lang.Object GetSystemService(string name) => BaseContext.GetSystemService(name);

        public override void StartActivity(Intent intent) => BaseContext.StartActivity(intent);
    }

    /// <summary>The context the device gives an installed app: its data folder and the device's services.</summary>
    internal sealed class DeviceContext : Context
    {
        readonly Java.Lang.Object alarmService = new Android.App.AlarmManager();

        public DeviceContext(string filesDir)
        {
            Directory.CreateDirectory(filesDir);
            FilesDir = new Java.IO.File(filesDir);
        }

        internal Context Application { get; set; }

        public override Java.IO.File FilesDir { get; }

        public override Resources Resources { get; } = new Resources();

        public override AssetManager Assets { get; } = new AssetManager();

        public override ContentResolver ContentResolver { get; } = new ContentResolver();

        public override Context ApplicationContext => Application;

        public override string PackageName => StandIn.DeviceData.PackageName;

        public override PackageManager PackageManager { get; } = new PackageManager();

        public override Java.Lang.Object GetSystemService(string name) => name == AlarmService ? alarmService : null;

        public override void StartActivity(Intent intent) => OnActivityStarted(this, intent);
    }
}

namespace Android.App
{
    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : ContextWrapper
    {
        /// <summary>Installs the app on the device: filesDir is its data folder.</summary>
        public Application(string filesDir) : base(new DeviceContext(filesDir))
        {
            ((DeviceContext)BaseContext).Application = this;
            Context = this;
        }

        /// <summary>The application context of the running app.</summary>
        public static Context Context { get; private set; }

        public override Context ApplicationContext => this;

        [Register("android/app/Application$ActivityLifecycleCallbacks", "", "Android.App.Application/IActivityLifecycleCallbacksInvoker")]
        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
        }
    }
}

namespace Android.StandIn
{
    /// <summary>
    /// The device's own data, handed in by the device runner: the installed package (from the app's
    /// AndroidManifest.xml), the contacts, the picture the gallery gives when asked, the current location
    /// and its address, and the permissions the user refuses when asked.
    /// </summary>
    public static class DeviceData
    {
        public static string PackageName { get; set; } = "com.valvira.app";

        public static string VersionName { get; set; } = "1.0";

        public static long VersionCode { get; set; } = 1;

        /// <summary>Reads package, versionCode and versionName from an AndroidManifest.xml.</summary>
        public static void LoadManifest(string path)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XDocument.Load(path).Root;
            PackageName = (string)manifest.Attribute("package") ?? PackageName;
            VersionName = (string)manifest.Attribute(android + "versionName") ?? VersionName;
            VersionCode = (long?)manifest.Attribute(android + "versionCode") ?? VersionCode;
        }

        /// <summary>The contacts on the device.</summary>
        public static List<DeviceContact> Contacts { get; } = new List<DeviceContact>();

        /// <summary>
        /// Adds the contacts of a JSON file: an array of objects with prefix, firstName, middleName, lastName,
        /// suffix, phones and emails (arrays of strings) and addresses (objects with street, city, region,
        /// postalCode, country).
        /// </summary>
        public static void LoadContacts(string path)
        {
            foreach (var c in JArray.Parse(File.ReadAllText(path)))
            {
                Contacts.Add(new DeviceContact
                {
                    Prefix = (string)c["prefix"],
                    FirstName = (string)c["firstName"],
                    MiddleName = (string)c["middleName"],
                    LastName = (string)c["lastName"],
                    Suffix = (string)c["suffix"],
                    Phones = c["phones"]?.Select(p => (string)p).ToList() ?? new List<string>(),
                    Emails = c["emails"]?.Select(e => (string)e).ToList() ?? new List<string>(),
                    Addresses = c["addresses"]?.Select(a => new DeviceAddress
                    {
                        Street = (string)a["street"],
                        City = (string)a["city"],
                        Region = (string)a["region"],
                        PostalCode = (string)a["postalCode"],
                        Country = (string)a["country"],
                    }).ToList() ?? new List<DeviceAddress>(),
                });
            }
        }

        /// <summary>The picture file the gallery hands back when the app asks for an image; null cancels the pick.</summary>
        public static string GalleryPicture { get; set; }

        /// <summary>The device's current location; null when it has no fix.</summary>
        public static Xamarin.Essentials.Location Location { get; set; }

        /// <summary>The address the geocoder knows at the current location (its Location is the place's own).</summary>
        public static Xamarin.Essentials.Placemark Placemark { get; set; }

        /// <summary>Android permissions ("android.permission.READ_CONTACTS" …) the user refuses when asked.</summary>
        public static ISet<string> RefusedPermissions { get; } = new HashSet<string>();

        internal static ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        internal static bool IsGranted(string permission)
        {
            lock (GrantedPermissions)
            {
                return GrantedPermissions.Contains(permission);
            }
        }
    }

    public sealed class DeviceContact
    {
        public string Prefix { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string Suffix { get; set; }

        public List<string> Phones { get; set; } = new List<string>();

        public List<string> Emails { get; set; } = new List<string>();

        public List<DeviceAddress> Addresses { get; set; } = new List<DeviceAddress>();
    }

    public sealed class DeviceAddress
    {
        public string Street { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }
    }
}

// Stand-in for Android.App (Mono.Android): activities and their life cycle, the attributes of the manifest,
// alarms, pending intents, broadcast receivers and the date picker dialog. The device runner drives an activity
// through Instrumentation (CallActivityOnCreate, …), as Android's own system does. Results and permission
// answers come back later on the main looper, as on a device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : ContextWrapper
    {
        public Activity() : base(Application.Context)
        {
            Window = new Window(this);
        }

        public Application Application => (Application)Application.Context;

        public Window Window { get; }

        public Java.Lang.ClassLoader ClassLoader { get; } = new Java.Lang.ClassLoader();

        public Intent Intent { get; set; } = new Intent();

        /// <summary>
        /// The base life-cycle methods do nothing here, and nothing checks that an override calls
        /// them. On Android each does work of its own, and an override that skips the base call
        /// throws SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual View OnCreateView(string name, Context context, IAttributeSet attrs) => null;

        public virtual View OnCreateView(View parent, string name, Context context, IAttributeSet attrs) => OnCreateView(name, context, attrs);

        public View FindViewById(int id) => Window.FindViewById(id);

        public void SetContentView(View view) => Window.SetContentView(view);

        public override void StartActivity(Intent intent) => OnActivityStarted(this, intent);

        /// <summary>
        /// Starts another app for a result. The gallery answers a request for an image with the device's
        /// picture (DeviceData.GalleryPicture); any other request, or no picture, comes back cancelled.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            OnActivityStarted(this, intent);
            var request = intent.Action == Intent.ActionChooser ? intent.Extras?.GetParcelable(Intent.ExtraIntent) as Intent : intent;
            var picture = StandIn.DeviceData.GalleryPicture;
            Intent data = null;
            if (request?.Action == Intent.ActionGetContent && request.Type?.StartsWith("image/") == true && picture != null)
                data = new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(picture)) };
            new Handler(Looper.MainLooper).Post(() => OnActivityResult(requestCode, data != null ? Result.Ok : Result.Canceled, data));
        }

        /// <summary>Asks the user; the answer (refused if listed in DeviceData.RefusedPermissions) comes back on the main looper.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p =>
            {
                if (StandIn.DeviceData.RefusedPermissions.Contains(p))
                    return Permission.Denied;
                lock (StandIn.DeviceData.GrantedPermissions)
                {
                    StandIn.DeviceData.GrantedPermissions.Add(p);
                }
                return Permission.Granted;
            }).ToArray();
            new Handler(Looper.MainLooper).Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        internal void PerformCreate(Bundle bundle) => OnCreate(bundle);

        internal void PerformStart() => OnStart();

        internal void PerformResume() => OnResume();

        internal void PerformPause() => OnPause();

        internal void PerformStop() => OnStop();

        internal void PerformDestroy() => OnDestroy();

        internal void PerformNewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }
    }

    /// <summary>How the system calls an activity's life-cycle methods; the device runner uses it.</summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);

        public void CallActivityOnStart(Activity activity) => activity.PerformStart();

        public void CallActivityOnResume(Activity activity) => activity.PerformResume();

        public void CallActivityOnPause(Activity activity) => activity.PerformPause();

        public void CallActivityOnStop(Activity activity) => activity.PerformStop();

        public void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();

        public void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.PerformNewIntent(intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }

        public string DataPathPrefix { get; set; }

        public bool AutoVerify { get; set; }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }

    /// <summary>The device's alarm service: alarms wait here until the runner fires them (PendingIntent.Send).</summary>
    [Register("android/app/AlarmManager", DoNotGenerateAcw = true)]
    public class AlarmManager : Java.Lang.Object
    {
        readonly List<Alarm> alarms = new List<Alarm>();

        internal AlarmManager()
        {
        }

        /// <summary>The alarms that are set, in the order they were set.</summary>
        public IReadOnlyList<Alarm> Alarms
        {
            get
            {
                lock (alarms)
                {
                    return alarms.ToList();
                }
            }
        }

        /// <summary>Sets an alarm; one set with a matching pending intent is replaced.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation.Matches(operation));
                alarms.Add(new Alarm(type, triggerAtMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation.Matches(operation));
            }
        }

        /// <summary>Time passes until the earliest alarm that is set: it goes off (its pending intent is sent). False when none is set.</summary>
        public bool GoOffNext()
        {
            Alarm next;
            lock (alarms)
            {
                next = alarms.OrderBy(a => a.TriggerAtMillis).FirstOrDefault();
                alarms.Remove(next);
            }
            next?.Operation.Send();
            return next != null;
        }

        public sealed class Alarm
        {
            internal Alarm(AlarmType type, long triggerAtMillis, PendingIntent operation)
            {
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                Operation = operation;
            }

            public AlarmType Type { get; }

            public long TriggerAtMillis { get; }

            public PendingIntent Operation { get; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000,
    }

    /// <summary>An intent the app lets the system send later; matched by request code and intent, not by extras.</summary>
    [Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
    public sealed partial class PendingIntent : Java.Lang.Object
    {
        static readonly List<PendingIntent> active = new List<PendingIntent>();

        readonly Context context;

        PendingIntent(Context context, int requestCode, Intent intent)
        {
            this.context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        public int RequestCode { get; }

        public Intent Intent { get; private set; }

        internal bool Matches(PendingIntent other) => other.RequestCode == RequestCode && other.Intent.FilterEquals(Intent);

        /// <summary>
        /// OneShot and Immutable are ignored here. On Android a OneShot intent can be sent only
        /// once.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (active)
            {
                var found = active.FirstOrDefault(p => p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (found != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
                {
                    active.Remove(found);
                    found = null;
                }
                if (found != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                        found.Intent = intent;
                    return found;
                }
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                    return null;
                var created = new PendingIntent(context, requestCode, intent);
                active.Add(created);
                return created;
            }
        }

        /// <summary>
        /// After Cancel, Send still delivers here. On Android, sending a cancelled pending intent
        /// throws PendingIntent.CanceledException.
        /// </summary>
        public void Cancel()
        {
            lock (active)
            {
                active.Remove(this);
            }
        }

        /// <summary>Delivers the broadcast to the receiver the intent names (an activity intent starts the activity).</summary>
        public void Send()
        {
            if (typeof(Activity).IsAssignableFrom(Intent.Component))
            {
                context.StartActivity(Intent);
                return;
            }
            var receiver = (BroadcastReceiver)Activator.CreateInstance(Intent.Component);
            receiver.OnReceive(context, Intent);
        }
    }

    public class DatePickerDialog : Dialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.callBack = callBack;
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        public View CustomTitle { get; private set; }

        public void SetCustomTitle(View customTitleView) => CustomTitle = customTitleView;

        /// <summary>The user picks a date and taps OK (months count from 0, as on Android).</summary>
        public void Pick(int year, int monthOfYear, int dayOfMonth)
        {
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
            Hide();
            callBack?.Invoke(this, new DateSetEventArgs(year, monthOfYear, dayOfMonth));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
            {
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public int Year { get; }

            public int MonthOfYear { get; }

            public int DayOfMonth { get; }

            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }

    public class TimePickerDialog : Dialog
    {
        readonly EventHandler<TimeSetEventArgs> callBack;

        /// <summary>
        /// is24HourView is ignored here. On Android it picks the clock format the dialog shows.
        /// </summary>
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            this.callBack = callBack;
            Hour = hourOfDay;
            Minute = minute;
        }

        public int Hour { get; private set; }

        public int Minute { get; private set; }

        /// <summary>The user picks a time and taps OK.</summary>
        public void Pick(int hourOfDay, int minute)
        {
            Hour = hourOfDay;
            Minute = minute;
            Hide();
            callBack?.Invoke(this, new TimeSetEventArgs(hourOfDay, minute));
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; }

            public int Minute { get; }
        }
    }

    /// <summary>A dialog; the dialogs showing now are listed for the screen.</summary>
    public class Dialog : Java.Lang.Object
    {
        static readonly List<Dialog> showing = new List<Dialog>();

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static IReadOnlyList<Dialog> Showing
        {
            get
            {
                lock (showing)
                {
                    return showing.ToList();
                }
            }
        }

        public void Show()
        {
            lock (showing)
            {
                showing.Add(this);
            }
        }

        public void Hide()
        {
            lock (showing)
            {
                showing.Remove(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            Hide();
            base.Dispose(disposing);
        }
    }
}

namespace Android.Content
{
    [Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
    }

    /// <summary>Knows the one installed app, as DeviceData describes it.</summary>
    [Register("android/content/pm/PackageManager", DoNotGenerateAcw = true)]
    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager()
        {
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != StandIn.DeviceData.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = StandIn.DeviceData.VersionName,
                LongVersionCode = StandIn.DeviceData.VersionCode,
            };
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    [Register("android/content/pm/PackageInfo", DoNotGenerateAcw = true)]
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public long LongVersionCode { get; set; }

        [Obsolete("deprecated")]
        public int VersionCode => (int)LongVersionCode;
    }
}

namespace Android.Views
{
    using Android.Widget;

    /// <summary>The activity's window: a decor frame holding the content frame (Android.Resource.Id.Content).</summary>
    public class Window : Java.Lang.Object
    {
        readonly FrameLayout content;

        internal Window(Android.Content.Context context)
        {
            DecorView = new FrameLayout(context);
            content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            ((FrameLayout)DecorView).AddView(content);
        }

        public View DecorView { get; }

        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        public View FindViewById(int id) => DecorView.FindViewById(id);

        public void SetContentView(View view)
        {
            content.RemoveAllViews();
            content.AddView(view);
        }
    }
}

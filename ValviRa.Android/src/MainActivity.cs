/*
 * Hosts the Android side of the Xamarin.Forms app. OnCreate initialises the platform libraries,
 * analytics, billing, push listening and toasts, then loads the shared App. While the app runs,
 * the activity replaces toolbar menu item views with ones it builds by reflection and resets their
 * typeface. It also sends deep-link extras from new intents to the Forms messaging service and
 * completes the image-picker task from activity results. OnStop and ClearLocalNotifications use
 * the same request codes 100, 110 and 200, so each start cancels the task, payment and inactivity
 * alarms that the previous stop scheduled.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.OS;
using FormsToolkit;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Microsoft.WindowsAzure.MobileServices;
using Com.Zalvetix.Sdk;
using ValviRa.Android.Helpers;
using ValviRa.Android.Services;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Plugin.InAppBilling;
using Android.BillingClient.Api;
using Plugin.Toasts;
using ValviRa.Services;
using Settings = ValviRa.Helpers.Settings;
using View = Android.Views.View;
using Button = Android.Widget.Button;
using Java.Lang;
using Java.Lang.Reflect;

namespace ValviRa.Android
{
    /// <summary>
    /// SingleTop means that when a link or notification reaches an activity already on top, no new
    /// instance is created and the intent arrives through OnNewIntent. Listing ScreenSize and
    /// Orientation keeps the activity from being recreated on rotation.
    /// </summary>
    [Activity(Theme = "@style/MyTheme", MainLauncher = false,
        LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, 
        DataScheme = "https", DataPathPrefix = "/app/shared/acceptInvitation", DataHost = "www.valvira.example",
        AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, 
        DataScheme = "https", DataPathPrefix = "/app/shared/acceptInvite", DataHost = "www.valvira.example",
        AutoVerify = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, 
        DataScheme = "valvira")]
    public class MainActivity : FormsAppCompatActivity
    {
        // Set first thing in OnCreate so that code running later, such as the posted typeface
        // action in CreateCustomToolbarItem, can reach the current activity as a Context.
        internal static MainActivity Instance { get; private set; }

        public static readonly int PickImageId = 1000;
        // Completed by OnActivityResult when a result with request code PickImageId arrives. When
        // it is null, that result is simply dropped.
        public TaskCompletionSource<global::Android.Net.Uri> PickImageTaskCompletionSource { set; get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Assigned before any initialisation so that static access through Instance already
            // works while the libraries below start up.
            Instance = this;
            // The tab and toolbar layouts must be set before base.OnCreate, because the Forms
            // activity reads them while it sets itself up.
            TabLayoutResource = Resource.Layout.toolbar_tabbed;
            ToolbarResource = Resource.Layout.toolbar;

            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Flags only take effect when set before Forms.Init.
            global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
            Forms.Init(this, savedInstanceState);
            MobileAds.Initialize(ApplicationContext);
            
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            Popup.Init(this);
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            CurrentPlatform.Init();
            var app = PackageManager?.GetPackageInfo(PackageName, 0);
            if (app != null)
            {
                long versionCode;
                // API 28 deprecated the int VersionCode in favour of LongVersionCode, so the
                // property is chosen by SDK level.
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 28)
                    versionCode = app.LongVersionCode;
                else
                    versionCode = app.VersionCode;
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Config.TrackingId = "UA-XXXXXXXX-X";
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Config.AppId = "ObroZo";
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Config.AppName = "ValviRa";
                // Joins the display version and the build code. For example, version string "2.1"
                // with code 37 gives "2.1.37".
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Config.AppVersion = $"{Xamarin.Essentials.AppInfo.VersionString}.{versionCode}";
            }
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Config.UseSecure = true;
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.InitTracker();

            // The tracker only exists after InitTracker, so a stored user id can be attached only
            // at this point.
            if (!string.IsNullOrEmpty(Settings.UserId))
            {
                // Hook up Logged in user
                Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.UserId = Settings.UserId;
            }

            // LoadApplication comes after every Init call above, because the shared App may build
            // pages that need those renderers and services.
            LoadApplication(new App());
            // With AdjustResize the window shrinks when the soft keyboard opens, and the keyboard
            // resizer helper works on that same activity.
            Window?.SetSoftInputMode(global::Android.Views.SoftInput.AdjustResize);

            KeyboardAppearingViewResizer.AssistActivity(this);

            // Starts the SDK singleton from the Application and registers ZalvetixCallback on its
            // TimelineSummary future, so the result is handled whenever it completes.
            var config = new Config("YOUR_ZALVETIX_ACCOUNT", "YOUR_ZALVETIX_SECRET");
            Zalvetix.Create(Application, config);
            var ts = Zalvetix.Instance;
            var future = ts.TimelineSummary;
            future.SetCallback(new ZalvetixCallback());

            // Installs the purchase callback before the billing connection is opened, so updates
            // that come in while connecting are not lost.
            ListenForPendingPurchases();

            // Contact Pusher and register for updates when ready.
            PusherChannelListener.InitPusher();



            // Registered before Init, so a shared-code lookup of ToastNotification finds the type
            // once its platform options have been set.
            DependencyService.Register<ToastNotification>(); // Register your dependency
            ToastNotification.Init(this, new PlatformOptions { SmallIconDrawable = Resource.Drawable.ic_stat_name});


            // Hack to clear out old local notifications
            ClearLocalNotifications();

            // Hack to fix a random crash in Xamarin Forms trying to parse a Thai or Hebrew calendar as both Forms' formatter
            // and Xamarin's accessors have an issue parsing the localized values.
            InitThaiCalendarCrashFix();
        }

        // Routes every purchase update reported by the billing client to the shared
        // IPurchaseService, together with the error translated from the response code.
        private void ListenForPendingPurchases()
        {
            InAppBillingImplementation.OnAndroidPurchasesUpdated = async (responseCode, purchases) =>
            {
                var newResultSummary = responseCode.ResponseCode;
                //also, you can get the debug message on what error you got
                //but make sure not to show it to the user as it is just a debug message and shouldn't be shown to the user
                var messageWhyYouDidNotGetYourPurchase = responseCode.DebugMessage;
                // Turns the raw response into the shared PurchaseError, or null when there is no
                // mapped error. HandlePurchases gets both the purchases and that value.
                var purchaseError = ParseBillingResult(responseCode);
                var purchaseService = DependencyService.Get<IPurchaseService>();
                await purchaseService.HandlePurchases(purchases, purchaseError);
            };
            
            // The call is not awaited. OnCreate continues, and results reach the callback above.
            CrossInAppBilling.Current.ConnectAsync(true);
        }

        // Returns null for a null result, for Ok and for any code not in the switch, so null means
        // "no mapped error". For example, UserCancelled (1) becomes PurchaseError.UserCancelled
        // and Ok (0) becomes null.
        private PurchaseError? ParseBillingResult(BillingResult result)
        {
        /*
         Code|name|description
            0|OK|Success
            1|USER_CANCELED|User pressed back or canceled a dialog
            2|SERVICE_UNAVAILABLE|Network connection is down
            -1|SERVICE_DISCONNECTED|Play Store service is not connected now - potentially transient state.
            -3|SERVICE_TIMEOUT|The request has reached the maximum timeout before Google Play responds.
            3|BILLING_UNAVAILABLE|Billing API version is not supported for the type requested
            8|ITEM_NOT_OWNED|Failure to consume since item is not owned
            5|DEVELOPER_ERROR|Invalid arguments provided to the API
            6|ERROR|Fatal error during the API action
            -2|FEATURE_NOT_SUPPORTED|Requested feature is not supported by Play Store on the current device.
            7|ITEM_ALREADY_OWNED|Failure to purchase since item is already owned
            4|ITEM_UNAVAILABLE|Requested product is not available for purchase
         */
            if (result is null)
                return null;

            // Maps each billing code one to one onto the shared enum. The discard arm keeps codes
            // added later from throwing.
            return result.ResponseCode switch
            {
                BillingResponseCode.Ok => null,
                BillingResponseCode.UserCancelled => PurchaseError.UserCancelled,
                BillingResponseCode.ServiceUnavailable => PurchaseError.ServiceUnavailable,
                BillingResponseCode.ServiceDisconnected => PurchaseError.ServiceDisconnected,
                BillingResponseCode.ServiceTimeout => PurchaseError.ServiceTimeout,
                BillingResponseCode.BillingUnavailable => PurchaseError.BillingUnavailable,
                BillingResponseCode.ItemNotOwned => PurchaseError.NotOwned,
                BillingResponseCode.DeveloperError => PurchaseError.DeveloperError,
                BillingResponseCode.Error => PurchaseError.GeneralError,
                BillingResponseCode.FeatureNotSupported => PurchaseError.FeatureNotSupported,
                BillingResponseCode.ItemAlreadyOwned => PurchaseError.AlreadyOwned,
                BillingResponseCode.ItemUnavailable => PurchaseError.ItemUnavailable,
                _ => null
            };
        }

        

        // Called during layout inflation for each view name. Only the support-library action menu
        // item is replaced; every other name, or a failed reflective build, goes to the base
        // factory.
        public override View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            if (name.Equals("android.support.v7.view.menu.ActionMenuItemView", StringComparison.OrdinalIgnoreCase))
            {
                View v = CreateCustomToolbarItem(name, context, attrs);
                if (v != null)
                {
                    return v;
                }
            }
            return base.OnCreateView(name, context, attrs);
        }

        // The overload that also gets a parent handles the same interception as the one above. The
        // parent is passed only to the base call.
        public override View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            if (name.Equals("android.support.v7.view.menu.ActionMenuItemView", StringComparison.OrdinalIgnoreCase))
            {
                View v = CreateCustomToolbarItem(name, context, attrs);
                if (v != null)
                {
                    return v;
                }
            }
            return base.OnCreateView(parent, name, context, attrs);
        }

       

        // Cached across all instances after the first lookup, so reflection runs once per process
        // when it succeeds. A failed class load leaves it null, so the next inflation tries again.
        private static Class ActionMenuItemViewClass;
        // Holds the (Context, IAttributeSet) constructor once it has been found, so later items
        // reuse it.
        private static Constructor ActionMenuItemViewConstructor = null;

        // Builds the menu item view by reflection through its (Context, IAttributeSet)
        // constructor. It returns null at any failed step so the caller falls back to normal
        // inflation. On success it posts a typeface reset for the new view.
        private View CreateCustomToolbarItem(string name, Context context, IAttributeSet attrs)
        {
            // If we've not attempted to initialise the AMIV yet, try and now
            if (ActionMenuItemViewClass == null)
            {
                try
                {
                    // The name from the inflater is used as the full class name to load.
                    ActionMenuItemViewClass = ClassLoader.LoadClass(name);
                } catch (ClassNotFoundException) {
                    return null;
                }
            }

            // If we still failed to find the class, bail
            if (ActionMenuItemViewClass == null)
            {
                return null;
            }

            // If we've not attempted to obtain the constructor, try and now
            if (ActionMenuItemViewConstructor == null)
            {
                try
                {
                    // The types must match the two-argument inflation constructor exactly, or
                    // GetConstructor throws NoSuchMethodException.
                    var types = new Class[]
                    {Class.FromType(typeof(Context)), Class.FromType(typeof(global::Android.Util.IAttributeSet))};
                    ActionMenuItemViewConstructor = ActionMenuItemViewClass.GetConstructor(types);
                } catch (SecurityException exception)
                {
                    return null;
                } catch (NoSuchMethodException exception)
                {
                    return null;
                }
            }

            // If we still failed to get the hold of the constructor, bail
            if (ActionMenuItemViewConstructor == null)
            {
                return null;
            }

            // Try and construct an instance of the AMIV
            View v;
            try
            {
                // The attribute set is cast to a Java object so it can go into the reflective
                // argument array beside the context.
                var parms = new Java.Lang.Object[] { context, (Java.Lang.Object)attrs };
                v = (View)ActionMenuItemViewConstructor.NewInstance(parms);
            }catch (IllegalArgumentException exception)
            {
                return null;
            }catch (InstantiationException exception)
            {
                return null;
            }catch (IllegalAccessException exception)
            {
                return null;
            }catch (InvocationTargetException exception)
            {
                return null;
            }

            View view = v;
            // Posting to the main looper runs the action after the current inflation pass, by
            // which time the item's text may have been set. Setting it straight away would find
            // empty text.
            new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper).Post(() =>
            {
                try
                {
                    // Some menu items are a layout holding buttons, so each Button child with
                    // non-empty text gets the sans-serif face.
                    LinearLayout ll = view as LinearLayout;
                    if (ll != null)
                    {
                        for (int i = 0; i < ll.ChildCount; i++)
                        {
                            Button button = ll.GetChildAt(i) as Button;
                            if (button != null)
                            {
                                string text = button.Text;
                                if (!string.IsNullOrEmpty(text))
                                {
                                    Typeface f = TypefaceSpan.GetTypeface(Instance, "sans-serif", false);
                                    button.SetTypeface(f, TypefaceStyle.Normal);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise a plain text item gets the same treatment. Items with empty
                        // text, such as icon-only ones, keep their typeface.
                        TextView tv = view as TextView;
                        if (tv != null)
                        {
                            string text = tv.Text;
                            if (!string.IsNullOrEmpty(text))
                            {
                                Typeface f = TypefaceSpan.GetTypeface(Instance, "sans-serif", false);
                                tv.SetTypeface(f, TypefaceStyle.Normal);
                            }
                        }
                    }
                }catch (ClassCastException exception)
                {
                }
            });
            return v;
        }

        /// <summary>
        /// Hack to fix a random crash in Xamarin Forms trying to parse a Thai or Hebrew date format as both Forms' formatter
        /// and Xamarin's accessors have an issue parsing these particular localized date strings.
        /// </summary>
        private static void InitThaiCalendarCrashFix()
        {
            // Java writes the default locale as language_COUNTRY, for example "th_TH". Hebrew is
            // matched under both "he" and the older "iw" code that Java may report.
            string locale = Java.Util.Locale.Default.ToString();
            if (locale == "th_TH")
            {
                // Only the construction matters. The calendar object is thrown away at once.
                new ThaiBuddhistCalendar();
            } else if (locale == "he_IL" || locale == "iw_IL")
            {
                new HebrewCalendar();
            }
        }

        // Cancels the three alarms that OnStop may have scheduled. A PendingIntent is matched by
        // request code and intent target, not by extras, so a bare intent to the publisher finds
        // each one.
        private void ClearLocalNotifications()
        {
            var publisher = new LocalNotificationPublisher();
            var alarm = (AlarmManager)GetSystemService(AlarmService);
            var notifyIntent = new Intent(ApplicationContext, publisher.GetType());

            const int TASK_ID = 100;
            const int PAYMENT_ID = 110;
            const int INACTIVE_ID = 200;

            // CancelCurrent drops any existing matching PendingIntent and returns a fresh one.
            // That one is then removed from AlarmManager and cancelled itself.
            var scheduleIntent = PendingIntent.GetBroadcast(ApplicationContext, TASK_ID, notifyIntent,
                PendingIntentFlags.CancelCurrent);
            if (scheduleIntent != null)
            {
                alarm?.Cancel(scheduleIntent);
                scheduleIntent.Cancel();
            }
            scheduleIntent = PendingIntent.GetBroadcast(ApplicationContext, PAYMENT_ID, notifyIntent,
                PendingIntentFlags.CancelCurrent);
            if (scheduleIntent != null)
            {
                alarm?.Cancel(scheduleIntent);
                scheduleIntent.Cancel();
            }
            scheduleIntent = PendingIntent.GetBroadcast(ApplicationContext, INACTIVE_ID, notifyIntent,
                PendingIntentFlags.CancelCurrent);
            if (scheduleIntent != null)
            {
                alarm?.Cancel(scheduleIntent);
                scheduleIntent.Cancel();
            }
        }

        /// <summary>
        /// Add an alarm to inform if tasks are overdue
        /// </summary>
        protected override async void OnStop()
        {
            base.OnStop();

            // No alarms are planned unless both a wedding and the current wedding person are
            // stored in Settings.
            if (string.IsNullOrEmpty(Settings.WeddingId) || string.IsNullOrEmpty(Settings.WeddingPersonId))
                return;

            var wpStore = DependencyService.Get<IWeddingPersonStore>(DependencyFetchTarget.GlobalInstance);
            var weddingPerson = await wpStore.GetItemAsync(Settings.WeddingPersonId, false);
            // Treats a missing person, or a flag that is null or false, as opting out, so nothing
            // is scheduled, not even the inactivity reminder.
            if (weddingPerson?.NotifyWhenTaskIsDue != true)
                return;

            var publisher = new LocalNotificationPublisher();
            var alarm = (AlarmManager)GetSystemService(AlarmService);

            // is there a task that is overdue?
            var taskStore = DependencyService.Get<ITaskStore>(DependencyFetchTarget.GlobalInstance);
            // Request codes match those in ClearLocalNotifications, so the next start cancels
            // exactly these alarms. UpdateCurrent keeps one alarm per code and replaces its
            // extras.
            var nextTask = await taskStore.GetNextTaskAsync(true);
            const int TASK_ID = 100;
            const int PAYMENT_ID = 110;
            const int INACTIVE_ID = 200;
            if (nextTask != null)
            {
                // Generate a local notification 9am on the day that the task is due
                var notifyIntent = new Intent(ApplicationContext, publisher.GetType());
                // These extras are what OnNewIntent later reads to open the matching page through
                // the deep-link message.
                notifyIntent.PutExtra("message", nextTask.Name);
                notifyIntent.PutExtra("entity", nextTask.GetType().Name);
                notifyIntent.PutExtra("objectId", nextTask.Id);
                var scheduleIntent = PendingIntent.GetBroadcast(ApplicationContext, TASK_ID, notifyIntent,
                    PendingIntentFlags.UpdateCurrent);

                // A task with no due date gets a PendingIntent but no alarm.
                if (nextTask.DueDate != null)
                {
                    var date = nextTask.DueDate.Value.LocalDateTime;
                    // Keeps the local calendar day and moves the time to 09:00. A task due at
                    // 18:30 local time triggers at 09:00 that same morning. A due date already
                    // past gives a trigger time in the past.
                    date = new DateTime(date.Year, date.Month, date.Day, 9, 0, 0);
                    alarm?.Set(AlarmType.RtcWakeup, new DateTimeOffset(date).ToUnixTimeMilliseconds(), scheduleIntent);
                }
            }
      
            // is there a payment that is overdue?
            var paymentStore = DependencyService.Get<IPaymentStore>(DependencyFetchTarget.GlobalInstance);
            var nextPayment = await paymentStore.GetNextPaymentAsync(true);
            if (nextPayment != null)
            {
                // Generate a local notification 9am on the day that the task is due
                var notifyIntent = new Intent(ApplicationContext, publisher.GetType());
                // The prefix sets payment reminders apart from task reminders, whose message is
                // just the task name.
                notifyIntent.PutExtra("message", "Payment due: " + nextPayment.Name);
                notifyIntent.PutExtra("entity", nextPayment.GetType().Name);
                notifyIntent.PutExtra("objectId", nextPayment.Id);
                var scheduleIntent = PendingIntent.GetBroadcast(ApplicationContext, PAYMENT_ID, notifyIntent,
                    PendingIntentFlags.UpdateCurrent);

                // Uses the same 09:00-on-the-due-day rule as tasks, under its own request code
                // 110, so a task alarm and a payment alarm can both be pending.
                if (nextPayment.DueDate != null)
                {
                    var date = nextPayment.DueDate.Value.LocalDateTime;
                    date = new DateTime(date.Year, date.Month, date.Day, 9, 0, 0);
                    alarm?.Set(AlarmType.RtcWakeup, new DateTimeOffset(date).ToUnixTimeMilliseconds(), scheduleIntent);
                }
            }


            // add a notification for when the app is not used for 7 days
            var notifyInactiveIntent = new Intent(ApplicationContext, publisher.GetType());
            // Entity and objectId are empty here, so OnNewIntent does not treat a tap on this
            // reminder as a deep link.
            notifyInactiveIntent.PutExtra("message", "ValviRa misses you. How is your planning going?");
            notifyInactiveIntent.PutExtra("entity", "");
            notifyInactiveIntent.PutExtra("objectId", "");
            var notifyInactiveSchedule = PendingIntent.GetBroadcast(ApplicationContext, INACTIVE_ID, notifyInactiveIntent,
                PendingIntentFlags.UpdateCurrent);
            // date for in 7 days
            var inactiveDate = DateTime.Now;
            // Moves the reminder seven days ahead, then sets it to 09:00. Stopping at 22:00 gives
            // 09:00 seven calendar days later. Each stop replaces the previous reminder, so it
            // fires only after a full week with no stop.
            inactiveDate = inactiveDate.AddDays(7);
            inactiveDate = new DateTime(inactiveDate.Year, inactiveDate.Month, inactiveDate.Day, 9, 0, 0);
            alarm?.Set(AlarmType.RtcWakeup, new DateTimeOffset(inactiveDate).ToUnixTimeMilliseconds(), notifyInactiveSchedule);
        }

        // Handles intents delivered to the running activity. A deep link needs both entity and
        // objectId to be non-empty. Anything else goes to the base handler.
        protected override void OnNewIntent(Intent intent)
        {
            var handled = false;
            if (intent?.Extras != null)
            {
                var entity = intent.Extras.GetString("entity");
                var objectId = intent.Extras.GetString("objectId");

                if (!string.IsNullOrEmpty(entity) && !string.IsNullOrEmpty(objectId))
                {
                    global::Android.Util.Log.Debug("MainActivity", $"need to show {entity} {objectId}");
                    // The shared Forms code subscribes to "OpenDeepLinkPage" and gets the entity
                    // type name and id from the notification extras.
                    MessagingService.Current.SendMessage("OpenDeepLinkPage", new DeepLinkPage { Entity = entity, ObjectId = objectId });
                    handled = true;
                }
            }

            if (!handled)
            {
                base.OnNewIntent(intent);
            }
        }

        // Forwarded to Xamarin.Essentials first so its pending permission requests complete, then
        // to the base for Forms.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // Any result other than Ok, or one without data, completes the picker task with null, so
        // code awaiting it resumes instead of hanging.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == PickImageId)
            {
                if ((resultCode == Result.Ok) && (data != null))
                {
                    var uri = data.Data;
                    // TrySetResult does not throw if the task is already completed, so a repeated
                    // result is harmless.
                    PickImageTaskCompletionSource?.TrySetResult(uri);
                }
                else
                {
                    PickImageTaskCompletionSource?.TrySetResult(null);
                }
            }
        }
    }
}

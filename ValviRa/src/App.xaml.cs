/*
 * Application root that picks the first screen from the stored sign-in and wedding state, turns
 * messages from MessagingService into dialogs, navigation and wedding loading, and opens pages for
 * incoming deep links. OnStart calls OnResume, which subscribes every handler and sets the
 * registered flag. OnSleep clears the flag, removes the same subscriptions and flushes data. The
 * loggingInState field is shared between the login message handlers and GoToMainWeddingTabs, which
 * resets it.
 */
using Xamarin.Forms;
using ValviRa.Pages;
using ValviRa.Services;
using ValviRa.DataStore.Abstractions;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using ValviRa.Helpers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using ValviRa.Controls;
using ValviRa.Model.Server_Requests;
using FormsToolkit;
using Rg.Plugins.Popup.Extensions;

namespace ValviRa
{
    public partial class App : Application
    {
        /// <summary>
        /// Each service property resolves its implementation from DependencyService on first access
        /// and caches it in the backing field, so later reads reuse the same instance.
        /// </summary>
        IAuthenticationService AuthenticationService => authenticationService ?? (authenticationService = DependencyService.Get<IAuthenticationService>());
        IAuthenticationService authenticationService;
        
        IWeddingService WeddingService => weddingService ?? (weddingService = DependencyService.Get<IWeddingService>());
        IWeddingService weddingService;
        
        IStoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<IStoreManager>());
        IStoreManager storeManager;
        
        ILogService LogService => logService ?? (logService = DependencyService.Get<ILogService>());
        ILogService logService;
        
        IConfigService ConfigService => configService ?? (configService = DependencyService.Get<IConfigService>());
        IConfigService configService;
        
        IDeviceService DeviceService => deviceService ?? (deviceService = DependencyService.Get<IDeviceService>());
        IDeviceService deviceService;

        /// <summary>
        /// Records which sign-in flow is in progress so the "loggedin" handler acts only when an
        /// existing wedding is being opened.
        /// </summary>
        enum LoggingInState
        {
            None, ExistingWedding, CreatingWedding
        }

        LoggingInState loggingInState;

        /// <summary>
        /// True while the messaging subscriptions made in OnResume are active; it keeps OnStart and
        /// OnResume from running twice and OnSleep from unsubscribing twice.
        /// </summary>
        bool registered;

        public App()
        {
            InitializeComponent();
	        // The splash page stays up until OnStart replaces it with either the wedding tabs or
	        // the logged-out page.
	        MainPage = new Pages.SplashPage();
	   }

        /// <summary>
        /// Builds the main tab page, makes it the root, optionally shows one popup, then finishes
        /// loading the other tabs and registers the push token.
        /// </summary>
        async Task GoToMainWeddingTabs(bool showWelcome = false)
        {
            // Any pending login flow is over once the tabs are shown, so a later "loggedin"
            // message will not reload a wedding.
            loggingInState = LoggingInState.None;
            // Ends the wedding-creation flow too, so a later login no longer creates its wedding.
            MessagingService.Current.SendMessage("create_wedding_canceled");
            
            // force GA to initialize?
            await LogService.InitGoogleAnalyticsAsync();
            
            var page = new MainWeddingTabbedPage() { Title = "ValviRa" };
            // The home tab is initialised before MainPage is replaced, so the first visible tab
            // already has data; the remaining tabs load later in InitOtherPages.
            await page.InitHomePage();
            MainPage = new WHNavigationPage(page);

            // The welcome popup and the rating prompt are exclusive; the welcome popup takes
            // precedence, and each is pushed only when a MainPage with navigation exists.
            if (showWelcome)
            {
                // temporary workaround for issue with delayed deep link handling
                await Task.Delay(100);

                var navAppPage = Application.Current?.MainPage?.Navigation;
                if (navAppPage != null)
                    await navAppPage.PushPopupAsync(new WelcomePopupPage());
            }
            else if (HappyRater.ShouldShowRatingPrompt())
            {
                await Task.Delay(100);
                var navAppPage = Application.Current?.MainPage?.Navigation;
                if (navAppPage != null)
                    await navAppPage.PushPopupAsync(new RatingPromptPopupPage());
            }

            await page.InitOtherPages();
            // Listeners of "MainTabsLoaded" run only after every tab has been initialised.
            MessagingService.Current.SendMessage("MainTabsLoaded");

            // Push registration runs last, so a slow call here does not delay showing the tabs.
            await DeviceService.RegisterTokenForNotificationsAsync(Settings.PushToken);
        }

        void GoToLoggedOutPage()
        {
            loggingInState = LoggingInState.None;
            MainPage = new LoggedOutPage();
        }
        
        /// <summary>
        /// Async void, so the framework does not wait for it, and exceptions after the first await
        /// are not returned to a caller.
        /// </summary>
        protected override async void OnStart()
        {
            // Subscriptions are already live, so the startup work has run and is skipped.
            if (registered)
            {
                return;
            }
            DeviceService.SetInstallDateAndUseCount();

            // A stored auth state plus a non-empty wedding id opens the tabs directly, then
            // refreshes the account and checks the database version.
            if (AuthenticationService.IsAuthenticated && !string.IsNullOrEmpty(Settings.WeddingId))
            {
                await GoToMainWeddingTabs(false);

                await AuthenticationService.UpdateAccountInfo();

                await WeddingService.CheckDbVersion();
            }

            // AuthenticationService.IsAuthenticated should never be unset if there's a wedding on the device, but this is a safety
            if (!AuthenticationService.IsAuthenticated || string.IsNullOrEmpty(Settings.WeddingId))
            {
                AuthenticationService.ClearAuthInfo();
                GoToLoggedOutPage();
            }

            // Called directly because OnResume is where the message handlers are subscribed; it
            // also sets registered.
            OnResume();

            // App Center
            AppCenter.LogLevel = LogLevel.Verbose;
            
            AppCenter.Start("android=YOUR_APP_CENTER_SECRET;",
                  typeof(Analytics), typeof(Crashes));
            Analytics.TrackEvent("App launched");

            // AppCenter.Start must come first, or the install id is not available for DeviceId.
            Settings.DeviceId = (await AppCenter.GetInstallIdAsync()).ToString();

            HappyRater.IncUsage();
            await LogService.LogSessionStartAsync();

            ConfigService.LoadVendorSearchEnabledAdUnit();
            // The synchronous ad unit load runs before the awaited config download.
            await ConfigService.LoadConfigAsync();
        }
        
        /// <summary>
        /// Subscribes all message handlers and starts a store sync; the registered flag makes a
        /// second call a no-op until OnSleep clears it.
        /// </summary>
        protected override void OnResume()
        {
            if (registered)
            {
                return;
            }
            registered = true;

            MessagingService.Current.Subscribe("message", async delegate (IMessagingService service, MessagingServiceAlert info)
            {
                // DisplayAlert returns a task that completes on dismissal. The null-conditional
                // chain yields null when there is no MainPage, in which case OnCompleted is never
                // called.
                var navAppPage = Application.Current?.MainPage?.DisplayAlert(info.Title, info.Message, info.Cancel);
                if (navAppPage != null)
                {
                    await navAppPage;

                    info.OnCompleted?.Invoke();
                }
            });
            MessagingService.Current.Subscribe("choice", async delegate (IMessagingService service, MessagingServiceChoice choice)
            {
                // A null item list becomes an empty array, so the action sheet shows only its
                // cancel and destruction buttons.
                var items = choice.Items ?? new string[0];

                var actionAppPage = Application.Current?.MainPage?.DisplayActionSheet(choice.Title, choice.Cancel, choice.Destruction, items);
                if (actionAppPage != null)
                {
                    var result = await actionAppPage;

                    choice.OnCompleted?.Invoke(result);
                }
            });
            MessagingService.Current.Subscribe("question", async delegate (IMessagingService service, MessagingServiceQuestion question)
            {
                var navAppPage = Application.Current?.MainPage?.DisplayAlert(question.Title, question.Question, question.Positive, question.Negative);
                if (navAppPage != null)
                {

                    // The result is true when the positive button is pressed and false for the
                    // negative one.
                    var result = await navAppPage;

                    question.OnCompleted?.Invoke(result);
                }
            });
            MessagingService.Current.Subscribe<Uri>("deferred_deep_link", delegate (IMessagingService service, Uri uri)
            {
                // The link may arrive off the UI thread, so handling is marshalled to the main
                // thread before any page is pushed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await HandleDeepLink(uri);
                });
            });
            MessagingService.Current.Subscribe("navigate_login", async delegate (IMessagingService service)
            {
                var loginPage = new WHNavigationPage(new LoginPage());
                var navAppPage = Application.Current?.MainPage?.Navigation;
                if (navAppPage != null)
                    await ValviRa.Helpers.NavigationService.PushModalAsync(navAppPage, loginPage, true);
            });
            MessagingService.Current.Subscribe("WeddingLoaded", delegate (IMessagingService service)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await GoToMainWeddingTabs(true);
                    await WeddingService.CheckDbVersion();
                });
            });

            MessagingService.Current.Subscribe("NavigationWorkaround", delegate (IMessagingService service)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var navAppPage = Application.Current?.MainPage?.Navigation;
                    if (navAppPage != null)
                    {
                        // When more than one modal is stacked, only the top one is removed; the
                        // navigation stack is then cut back to its root. Both steps run without
                        // animation.
                        if (navAppPage.ModalStack != null && navAppPage.ModalStack.Count > 1)
                        {
                            await navAppPage.PopModalAsync(false);
                        }

                        if (navAppPage.NavigationStack != null && navAppPage.NavigationStack.Count > 1)
                        {
                            await navAppPage.PopToRootAsync(false);
                        }
                    }
                });
            });
        
            MessagingService.Current.Subscribe("logout", delegate (IMessagingService service)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Logout runs only when an auth token is stored, so a repeated "logout"
                    // message with no session does nothing.
                    if (!string.IsNullOrEmpty(Settings.AuthToken))
                    {
                        await AuthenticationService.LogoutAsync();
                        GoToLoggedOutPage();
                    }
                });
            });

            MessagingService.Current.Subscribe("LoggingInExistingWedding", delegate (IMessagingService service)
            {
                loggingInState = LoggingInState.ExistingWedding;

                // The "loggedin" handler is subscribed only once an existing-wedding login begins.
                // It resets the state first so it acts at most once per flow. One wedding loads
                // directly, several open a selection page, and none or null does nothing.
                MessagingService.Current.Subscribe<LoginResult>("loggedin", async delegate (IMessagingService service2, LoginResult result)
                {
                    if (loggingInState == LoggingInState.ExistingWedding)
                    {
                        loggingInState = LoggingInState.None;

                        var weddingInfos = result.weddingInfos;
                        if (weddingInfos != null && weddingInfos.Count == 1)
                        {
                            var weddingId = weddingInfos[0].weddingId;
                            await WeddingService.LoadWeddingAsync(weddingId);
                        }
                        else if (weddingInfos != null && weddingInfos.Count > 1)
                        {
                            var selectWeddingPage = new WHNavigationPage(new WeddingSelectPage() { WeddingInfos = weddingInfos });
                            var navAppPage = Application.Current?.MainPage?.Navigation;
                            if (navAppPage != null)
                                await ValviRa.Helpers.NavigationService.PushModalAsync(navAppPage, selectWeddingPage, true);
                        }
                    }
                });
            });

            MessagingService.Current.Subscribe("CreatingWedding", delegate (IMessagingService service)
            {
                loggingInState = LoggingInState.CreatingWedding;
            });

            // Not awaited, so OnResume returns while the sync is still running.
            StoreManager.SyncAllAsync(false);
        }

        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

            // A null uri or one without a path is ignored.
            if (uri?.AbsolutePath == null)
            {
                return;
            }

            await HandleDeepLink(uri);
        }

        /// <summary>
        /// Removes every subscription made in OnResume, including the nested "loggedin" one. Typed
        /// subscriptions must be removed with the same type argument they were added with.
        /// </summary>
        protected override async void OnSleep()
        {
            if (!registered)
            {
                return;
            }
            registered = false;

            MessagingService.Current.Unsubscribe("navigate_login");
            MessagingService.Current.Unsubscribe("WeddingLoaded");
            MessagingService.Current.Unsubscribe("NavigationWorkaround");
            MessagingService.Current.Unsubscribe("logout");
            MessagingService.Current.Unsubscribe<MessagingServiceAlert>("message");
            MessagingService.Current.Unsubscribe<MessagingServiceChoice>("choice");
            MessagingService.Current.Unsubscribe<MessagingServiceQuestion>("question");
            MessagingService.Current.Unsubscribe<LoginResult>("loggedin");
            MessagingService.Current.Unsubscribe("CreatingWedding");
            MessagingService.Current.Unsubscribe("LoggingInExistingWedding");
            MessagingService.Current.Unsubscribe<Uri>("deferred_deep_link");

            // With a wedding loaded, listeners are told the app is sleeping, then the store syncs
            // and logs are pushed in that order. Without one, the store session is ended instead.
            if (!string.IsNullOrEmpty(Settings.WeddingId))
            {
                MessagingService.Current.SendMessage("AppSleeping");
                StoreManager.PrepareForSanityCheckAtEndOfSession();
                await StoreManager.SyncAllAsync(false);
                await LogService.PushAsync();
            }
            else
            {
                StoreManager.EndSessionWithoutWedding();
            }

            // Device info is sent in both branches.
            await DeviceService.SetUpAndSendDeviceInfoAsync();
        }

        /// <summary>
        /// Recognises three link forms. A path such as "/accept/abc" has segments "/", "accept/",
        /// "abc", giving code "abc". "/app/shared/acceptInvit?code=abc" gives the same code from
        /// the query. A host of "business" with one segment, such as "/123", gives id "123". Any
        /// other link does nothing.
        /// </summary>
        async Task HandleDeepLink(Uri uri)
        {
            var path = uri.AbsolutePath;
            var queryDict = HttpUtility.ParseQueryString(uri.Query);

            string invitationCode = null;
            string directoryWeddingId = null;

            if (path.StartsWith("/accept/", StringComparison.Ordinal) && uri.Segments.Length == 3)
                invitationCode = uri.Segments[2];
            else if (path.StartsWith("/app/shared/acceptInvit", StringComparison.Ordinal) && queryDict.ContainsKey("code"))
                invitationCode = queryDict["code"];
            else if (Equals(uri.Host, "business") && uri.Segments.Length == 2)
                directoryWeddingId = uri.Segments[1];

            if (invitationCode != null)
            {
                InvitationInfo invitationInfo = await WeddingService.GetInvitationInfoAsync(invitationCode);
                // A null invitation result from the server shows nothing.
                if (invitationInfo != null)
                {
                    await StoreManager.PushAsync();

                    // If the stored email differs from the address the invitation was sent to,
                    // using an exact, case-sensitive match, the current user is logged out first.
                    // The accept page then opens over the logged-out page.
                    if (!string.IsNullOrEmpty(Settings.Email) && !Settings.Email.Equals(invitationInfo.emailSentTo))
                    {
                        await AuthenticationService.LogoutAsync();
                        GoToLoggedOutPage();
                    }

                    var invitationAcceptPage = new WHNavigationPage(new InvitationAcceptPage(invitationInfo));
                    await NavigationService.PushModalAsync(Application.Current?.MainPage?.Navigation, invitationAcceptPage, true);
                }
            }
            else if (directoryWeddingId != null)
            {
                // The business detail page is pushed onto the current navigation stack rather than
                // shown modally, and it opens even if GetBusiness returns null.
                var business = await DependencyService.Get<IBusinessService>().GetBusiness(directoryWeddingId);
                var businessDetailPage = new BusinessDetailPage() { Business = business };
                var navAppPage = Application.Current?.MainPage?.Navigation;
                if (navAppPage != null)
                    await NavigationService.PushAsync(navAppPage, businessDetailPage, true);
            }
        }
    }
}

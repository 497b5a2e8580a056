/*
 * Holds the app's shared constant values: backend and website hosts, analytics, ad unit, push and
 * template identifiers, and a versioned news feed address. It also declares the LoggingInState
 * enum and MessageKeys, the string keys that senders and listeners pass around. Every member is a
 * compile-time const, so each value is baked into every caller when that caller is compiled.
 */
namespace ValviRa
{
    public static class Constants
    {
        #region Common values used throughout the app

        public const string ApplicationURL = "https://app-backend.example";
        public const string AzureWebsite = "app-site.example";
        public const string GoogleAnalyticsId = "YOUR_GOOGLE_ANALYTICS_ID";

        public const string HomeDfpAdUnitId = "/YOUR_NETWORK_CODE/HomeNativeAdUnit";
        public const string HomeSuggestionAdUnitId = "/YOUR_NETWORK_CODE/HomeSuggestionNativeAdUnit";
        public const string TaskDetailSuggestionAdUnitId = "/YOUR_NETWORK_CODE/TaskDetailSuggestionNativeAdUnit";
        public const string VendorDetailSuggestionAdUnitId = "/YOUR_NETWORK_CODE/VendorDetailSuggestionNativeAdUnit";
        public const string VendorSearchEnabledAdUnitId = "/YOUR_NETWORK_CODE/VendorSearchEnabled-prod";

        /// <summary>
        /// The value is written as a platform=value; pair, the form used for per-platform App
        /// Center secrets, so another platform would be added as a further pair in the same form.
        /// </summary>
        public const string AzureAppCenterId = "android=YOUR_APP_CENTER_ID;";
        public const string PusherKey = "YOUR_PUSHER_KEY";
        /// <summary>
        /// This is a composite format string with four slots that string.Format fills in order:
        /// feed version, timestamp, device id and language. For example, the arguments 2, 123,
        /// "abc" and "en" give a path segment of v2 and the query
        /// ts=123&amp;deviceId=abc&amp;lang=en. Passing fewer than four arguments throws a
        /// FormatException.
        /// </summary>
        public const string WeddingNewsURL = "https://www.news-site.example/app/v{0}/wedding-news-json.php?ts={1}&deviceId={2}&lang={3}";
        public const string DfpNativeCustomTemplateId = "YOUR_DFP_TEMPLATE_ID";
        public const string SuggestionNativeCustomTemplateId = "YOUR_SUGGESTION_TEMPLATE_ID";
        #endregion

    }


    /// <summary>
    /// None is explicitly 0, the enum's default value, so a field of this type that is never
    /// assigned reads as None rather than as one of the two login paths.
    /// </summary>
    internal enum LoggingInState
    {
        None = 0,

        ExistingWedding,

        CreatingWedding,
    }

    /// <summary>
    /// Keys are matched by string value, not by member name, so two members with equal strings
    /// would collide. The casing is mixed: some keys are snake_case and some are PascalCase. A
    /// sender and a listener must use the same constant.
    /// </summary>
    public static class MessageKeys
    {
        //Login
        public const string NavigateLogin = "navigate_login";

        //Navigation
        public const string ShowGuestListTab = "show_guest_list_tab";
        public const string ShowPaymentsTab = "show_payments_tab";
        public const string ShowSearchAllVendorsTab = "show_search_all_vendors_tab";
        public const string Logout = "logout";

        public const string Error = "error";
        public const string LoggedIn = "loggedin";

        //Signup
        public const string WeddingLoaded = "WeddingLoaded";

        //Startup and error handling
        public const string NavigationWorkaround = "NavigationWorkaround";
        public const string MainTabsLoaded = "MainTabsLoaded";
        public const string AppSleeping = "AppSleeping";
        /// <summary>
        /// These two keys share names with LoggingInState members, but they are plain strings with
        /// no link to that enum.
        /// </summary>
        public const string LoggingInExistingWedding = "LoggingInExistingWedding";
        public const string CreatingWedding = "CreatingWedding";
        public const string CreateWeddingCanceled = "create_wedding_canceled";

        //Signup Task
        public const string RoleSelected = "RoleSelected";
        public const string LocationSelected = "LocationSelected";

        //Misc UI
        public const string PaymentSetupCompleted = "PaymentSetupCompleted";
        public const string HideKeyboard = "HideKeyboard";
        public const string KeyboardChanged = "KeyboardChanged";

        //OpenDeepLinkPage
        public const string OpenDeepLink = "OpenDeepLinkPage";
        public const string Message = "message";
        public const string Question = "question";
        public const string Choice = "choice";


        //List Changed
        public const string AccountConversationListChanged = "AccountConversation" + ListChanged;
        public const string ChatItemListChanged = "ChatItem" + ListChanged;
        public const string ConversationListChanged = "Conversation" + ListChanged;
        public const string GuestEventListChanged = "GuestEvent" + ListChanged;
        public const string GuestFoodOptionListChanged = "GuestFoodOption" + ListChanged;
        public const string GuestGroupListChanged = "GuestGroup" + ListChanged;
        public const string GuestPartyListChanged = "GuestParty" + ListChanged;
        public const string GuestPartyPersonListChanged = "GuestPartyPerson" + ListChanged;
        public const string GuestPersonListChanged = "GuestPerson" + ListChanged;
        public const string InvitationListChanged = "Invitation" + ListChanged;
        public const string NoteListChanged = "Note" + ListChanged;
        public const string PaymentListChanged = "Payment" + ListChanged;
        public const string TaskListChanged = "Task" + ListChanged;
        public const string VendorListChanged = "Vendor" + ListChanged;
        public const string VendorTypeListChanged = "VendorType" + ListChanged;
        /// <summary>
        /// Every *ListChanged key above is built by concatenating this suffix at compile time,
        /// which works whatever the declaration order. For example, TaskListChanged becomes
        /// "Task_list_changed". Changing the suffix renames all of these keys together.
        /// </summary>
        public const string ListChanged = "_list_changed";
        public const string WeddingListChanged = "Wedding" + ListChanged;
        public const string WeddingPersonListChanged = "WeddingPerson" + ListChanged;

        public const string DeferredDeepLink = "deferred_deep_link";
    }
}

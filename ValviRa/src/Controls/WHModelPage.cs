/*
 * Base page that drives its view model's loading from the page's appearance. On appearing it marks
 * itself visible and subscribes once to the refresh message named by RefreshPageMessageKey. It
 * runs the view model's LoadPageCommand on the main thread if the page is not yet initialized or
 * ShouldReloadOnAppearing allows it, then records the view in both analytics services. A refresh
 * message while the page is visible reloads at once; while it is hidden, the message clears
 * isPageInitialized so the next appearance reloads. InitializePage awaits LoadPageAsync directly
 * for callers that need the load to finish.
 */
namespace ValviRa.Controls
{
    using System.Windows.Input;

    using Plugin.GoogleAnalytics;

    using Xamarin.Essentials;
    using Xamarin.Forms;

    using Microsoft.AppCenter.Analytics;

    using ValviRa.DataStore.Abstractions;
    using ValviRa.Model;
    using ValviRa.ViewModel;

    using Device = Xamarin.Forms.Device;
    using FormsToolkit;

    /// <summary>
    /// Basic page that provides view model and navigation
    /// </summary>
    
    public class WHModelPage : WHKeyboardAdjustingPage
    {
        /// <summary>
        /// Name of the refresh message, set by subclasses; if it is null or empty, no subscription
        /// is made.
        /// </summary>
        protected string RefreshPageMessageKey;

        /// <summary>
        /// Set when a load starts on appearing or when InitializePage completes; cleared by a
        /// refresh message that arrives while the page is hidden.
        /// </summary>
        private bool isPageInitialized;

        /// <summary>
        /// Stops the refresh subscription from being added again on later appearances.
        /// </summary>
        private bool isPageSubscribed;

        /// <summary>
        /// True between OnAppearing and OnDisappearing; decides whether a refresh message reloads
        /// now or at the next appearance.
        /// </summary>
        private bool isPageVisible;

        private ILogService logService;

        private ViewModelBase vm;

        public static readonly BindableProperty LeftNavigationCommandProperty = BindableProperty.Create(
            nameof(LeftNavigationCommand),
            typeof(ICommand),
            typeof(WHModelPage),
            null,
            BindingMode.OneWay);

        private static readonly BindableProperty LeftNavigationCommandParameterProperty =
            BindableProperty.Create(
                nameof(LeftNavigationCommandParameter),
                typeof(object),
                typeof(WHModelPage),
                null,
                BindingMode.OneWay);

        public static readonly BindableProperty NavigationIconProperty =
            BindableProperty.Create(
                nameof(NavigationIcon),
                typeof(FileImageSource),
                typeof(WHModelPage),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Name sent to both analytics services each time the page appears; subclasses set it.
        /// </summary>
        protected string pageName;

        public WHModelPage()
        {
        }

        /// <summary>
        /// The default of true reloads on every appearance. An override that returns false loads
        /// only on the first appearance, or after a refresh message arrived while the page was
        /// hidden.
        /// </summary>
        protected virtual bool ShouldReloadOnAppearing()
        {
            return true;
        }

        private void CallViewModelLoadPageCommand()
        {
            // Does nothing when there is no view model or it has no load command.
            ViewModel?.LoadPageCommand?.Execute(false);
        }

        /// <summary>
        /// Resolved from DependencyService on first use, then cached.
        /// </summary>
        protected ILogService LogService => logService ?? (logService = DependencyService.Get<ILogService>());

        /// <summary>
        /// Caches the BindingContext cast on the first read that succeeds. While BindingContext is
        /// not a ViewModelBase, this returns null and tries again on each read.
        /// </summary>
        protected ViewModelBase ViewModel => vm ?? (vm = BindingContext as ViewModelBase);

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            base.OnAppearing();

            isPageVisible = true;

            if (!string.IsNullOrEmpty(RefreshPageMessageKey) && !isPageSubscribed)
            {
                isPageSubscribed = true;

                MessagingService.Current.Subscribe(RefreshPageMessageKey, _ =>
                    {
                        // Ignore the message if the page not appeared
                        if (isPageVisible)
                            UpdatePage();
                        else
                            isPageInitialized = false;
                    });
            }

            // Example with ShouldReloadOnAppearing returning false: the first appearance loads, a
            // second appearance skips, and an appearance after a missed refresh loads again.
            if (!isPageInitialized || ShouldReloadOnAppearing())
            {
                isPageInitialized = true;

                UpdatePage();
            }

            // track the tab open by crossplatform GoogleAnalytics plugin
            GoogleAnalytics.Current.Tracker.SendView(pageName);

            // track the tab open by AppCenter Analytics 
            Analytics.TrackEvent("View " + pageName);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            isPageVisible = false;
        }

        /// <summary>
        /// Queues the load on the main thread instead of running it inline.
        /// </summary>
        protected void UpdatePage() => Device.BeginInvokeOnMainThread(CallViewModelLoadPageCommand);

        public Wedding Wedding
        {
            set
            {
                // Writes nothing when there is no view model.
                if (ViewModel != null)
                    ViewModel.Wedding = value;
            }
        }

        public ICommand LeftNavigationCommand
        {
            get => (ICommand)GetValue(LeftNavigationCommandProperty);
            set => SetValue(LeftNavigationCommandProperty, value);
        }

        public object LeftNavigationCommandParameter => GetValue(LeftNavigationCommandParameterProperty);

        public FileImageSource NavigationIcon
        {
            get => (FileImageSource)GetValue(NavigationIconProperty);
            set => SetValue(NavigationIconProperty, value);
        }

        /// <summary>
        /// Call after OnAppearing to load any data. 
        /// </summary>
        /// <returns>Task</returns>
        public async System.Threading.Tasks.Task InitializePage()
        {
            // Null when there is no view model; then nothing is awaited and isPageInitialized is
            // left unchanged.
            var loadPageTask = ViewModel?.LoadPageAsync(false);

            if (loadPageTask != null)
            {
                await loadPageTask;
                // Set only after the load completes; an exception leaves the page to reload on
                // appearing. A page that has not appeared yet hears no refresh message, so it
                // loads again when it first appears.
                isPageInitialized = isPageSubscribed;
            }
        }
    }
}

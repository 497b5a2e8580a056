/*
 * Shows the account-deletion popup with a view model that uses this page's navigation, and on each
 * appearance asks the view model to load, then reports the view to two analytics services.
 */
using Rg.Plugins.Popup.Pages;
using ValviRa.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;

namespace ValviRa.Pages
{
    public partial class AccountDeletePopupPage : PopupPage
    {
        private readonly string pageName = "";

        public AccountDeletePopupPage()
        {
            InitializeComponent();
            this.BindingContext = new AccountDeletePopupViewModel(this.Navigation);
            // Both analytics calls in OnAppearing use this name.
            this.pageName = "Delete Account Popup";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (this.BindingContext as AccountDeletePopupViewModel)?.LoadPageCommand?.Execute(false);

            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView(this.pageName);
            Analytics.TrackEvent("View " + this.pageName, null);
        }
    }
}

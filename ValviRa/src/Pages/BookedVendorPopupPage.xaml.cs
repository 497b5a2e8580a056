/*
 * Shows a booked vendor in a popup, runs the view model's load command when it appears and reports
 * the view to two analytics services. Close and edit share one closed flag, so only the first tap
 * pops the popup. Edit stores the vendor, and the edit page is pushed only once the popup's
 * disappearing animation has ended.
 */
using Microsoft.AppCenter.Analytics;
using Plugin.GoogleAnalytics;
using Rg.Plugins.Popup.Services;
using System;

using System.Threading.Tasks;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Pages.Vendors;
using ValviRa.ViewModel;
using ValviRa.ViewModel.Vendor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookedVendorPopupPage
    {
        public BookedVendorPopupPage()
        {
            InitializeComponent();
            BindingContext = new BookedVendorPopupViewModel(Navigation);
            
            pageName = "Booked Vendor Popup";
        }

        readonly string pageName;

        async void OnClose(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0 && !closed)
            {
                closed = true;
                await PopupNavigation.Instance.PopAsync();
            }
        }

        async void OnEditVendor(object sender, EventArgs e)
        {
            if (!closed)
            {
                closed = true;
                // Stashed for OnDisappearingAnimationEndAsync, because the edit page is pushed
                // only after the popup has gone.
                VendorToShow = Vendor;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    //start off the navigation
                    await PopupNavigation.Instance.PopAsync();
                }
            }
        }

        /// <summary>
        /// Never reset, so each instance handles a single close or edit.
        /// </summary>
        bool closed = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var vm = (BindingContext as BookedVendorPopupViewModel);
            vm?.LoadPageCommand?.Execute(false);
            GoogleAnalytics.Current.Tracker.SendView(pageName);
            Analytics.TrackEvent("View " + pageName);
        }

        /// <summary>
        /// Reads null, and writes are dropped, when the binding context is not a
        /// VendorViewModelBase.
        /// </summary>
        public Vendor Vendor
        {
            get => (BindingContext as VendorViewModelBase)?.Vendor;
            set
            {
                if (BindingContext is VendorViewModelBase vm)
                    vm.Vendor = value;
            }
        }

        Vendor VendorToShow { get; set; }

        protected override async Task OnDisappearingAnimationEndAsync()
        {
            // A plain close leaves this null, so nothing is pushed; clearing it afterwards stops a
            // second push.
            if (VendorToShow != null)
            {
                var page = new VendorEditPage { Vendor = VendorToShow };
                await NavigationService.PushAsync(Navigation, page, true);
                VendorToShow = null;
            }
        }
    }
}

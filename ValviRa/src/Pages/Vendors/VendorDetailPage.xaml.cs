/*
 * Records an ad impression for the suggested-vendor ad unit once it lies fully inside the scroll
 * view's visible area, checking on appearing and whenever a Height change reaches the handler. The
 * seen-set limits each unit to one impression per appearance, and message subscriptions refresh
 * the page when task, note or payment lists change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors
{
    public partial class VendorDetailPage : VendorPageBase
    {
        /// <summary>
        /// Set on the first appearance so later appearances don't subscribe again and trigger
        /// UpdatePage several times per message.
        /// </summary>
        bool isSubscribed = false;
        readonly HashSet<View> adUnitsSeen = new HashSet<View>();

        public VendorDetailPage()
        {
            pageName = "Vendor Detail";
            InitializeComponent();

            BindingContext = new VendorDetailViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing lets each ad unit be recorded again on every new appearance.
            adUnitsSeen.Clear();
            CheckAdUnitsVisible();

            if (isSubscribed)
                return;

            // Subscribe to events
            isSubscribed = true;
            MessagingService.Current.Subscribe("Task_list_changed", (IMessagingService obj) => UpdatePage());
            MessagingService.Current.Subscribe("Note_list_changed", (IMessagingService obj) => UpdatePage());
            MessagingService.Current.Subscribe("Payment_list_changed", (IMessagingService obj) => UpdatePage());
        }

        void Handle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Height"))
            {
                CheckAdUnitsVisible();
            }
        }

        void CheckAdUnitsVisible()
        {
            var viewModel = BindingContext as VendorDetailViewModel;
            if (viewModel?.IsSuggestedVendorVisible == true)
            {
                if (CheckVisible(suggestedVendorAdUnit))
                {
                    viewModel.RecordImpression("/YOUR_NETWORK_CODE/VendorDetailSuggestionNativeAdUnit");
                }
            }
        }

        bool CheckVisible(View adView)
        {
            var included = false;
            // Hidden units, or units under 5 tall, are not added to the seen set, so a later check
            // can still record them.
            if (adView.Height < 5 || !adView.IsVisible)
            {
                return included;
            }

            double scrollViewTop = ScrollView.ScrollY;
            double scrollViewBottom = scrollViewTop + ScrollView.Height;
            double adViewTop = adView.Y;
            var parent = (VisualElement)adView.Parent;
            // Adds each ancestor's Y up to the ScrollView to place the ad in scroll-content
            // coordinates, e.g. ad Y 20 inside a stack at Y 300 gives 320.
            while(parent != ScrollView && parent != null)
            {
                adViewTop += parent.Y;
                parent = parent.Parent as VisualElement;
            }
            
            double adViewBottom = adViewTop + adView.Height;

            // Both edges must lie within ScrollY to ScrollY plus Height: with 100 and 600, an ad
            // spanning 320 to 420 counts, but one spanning 650 to 750 does not.
            if ((adViewTop >= scrollViewTop) && (adViewTop <= scrollViewBottom) &&
                (adViewBottom >= scrollViewTop) && (adViewBottom <= scrollViewBottom) &&
                !adUnitsSeen.Contains(adView))
            {
                included = true;
                adUnitsSeen.Add(adView);
            }
            return included;
        }
    }
}

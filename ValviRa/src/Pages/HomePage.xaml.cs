/*
 * Checks whether ad views sit fully inside the scroll view's visible area and, for each one that
 * does, asks the view model to record an impression. The check runs when the page appears, on
 * every scroll and whenever a height changes. Views already counted go into a set that is cleared
 * on each appearance, so each view counts at most once per appearance. On first appearance the
 * page also subscribes to several messages that each refresh it.
 */
using System;
using FormsToolkit;
using Rg.Plugins.Popup.Services;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Services;
using ValviRa.ViewModel;
using Xamarin.Forms;

namespace ValviRa.Pages
{
    public partial class HomePage : WeddingPageBase
    {
        bool isSubscribed;
        /// <summary>
        /// Ad views already counted since the last OnAppearing.
        /// </summary>
        readonly System.Collections.Generic.HashSet<ContentView> adUnitsSeen = new System.Collections.Generic.HashSet<ContentView>();

        public HomePage()
        {
            this.pageName = "Home";
            InitializeComponent();
            BindingContext = new HomeViewModel(Navigation);

            RefreshPageMessageKey = "Task_list_changed";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clearing lets every ad view count again each time the page returns.
            adUnitsSeen.Clear();
            CheckAdUnitsVisible();

            // The flag keeps later appearances from adding duplicate UpdatePage handlers.
            if (!isSubscribed)
            {
                isSubscribed = true;
                MessagingService.Current.Subscribe("Vendor_list_changed", (_) => { UpdatePage(); });
                MessagingService.Current.Subscribe("Payment_list_changed", (_) => { UpdatePage(); });
                MessagingService.Current.Subscribe("Wedding_list_changed", (_) => { UpdatePage(); });
                MessagingService.Current.Subscribe("ChatItem_list_changed", (_) => { UpdatePage(); });
                MessagingService.Current.Subscribe("AccountConversation_list_changed", (_) => { UpdatePage(); });
                MessagingService.Current.Subscribe<Model.Server_Requests.LoginResult>("loggedin", (_, __) => { UpdatePage(); });
            }
        }

        void CheckAdUnitsVisible()
        {
            if (!(BindingContext is HomeViewModel vm)) return;

            // Short-circuit: once one position counts, later positions are neither checked nor
            // marked seen, so the shared ad id is recorded once per call.
            if ((vm.IsDfpAdUnitInTopPosition && CheckVisible(topDfpAdUnit)) ||
                (vm.IsDfpAdUnitInMiddlePosition && CheckVisible(middleDfpAdUnit)) ||
                (vm.IsDfpAdUnitInBottomPosition && CheckVisible(bottomDfpAdUnit)))
            {
                vm.RecordImpression(vm.HomeDfpAdContent.AdUnitId);

            }
            if (vm.IsSuggestedVendorVisible && CheckVisible(suggestedVendorAdUnit))
            {
                vm.RecordImpression("/YOUR_NETWORK_CODE/HomeSuggestionNativeAdUnit");
            }
        }

        bool CheckVisible(ContentView adView)
        {
            bool isVisible = false;
            // Views under 5 units tall or hidden never count.
            if (adView.Height < 5 || !adView.IsVisible) return false;
            var scrollY = ScrollView.ScrollY;
            var bottom = scrollY + ScrollView.Height;

            // Adds ancestor Y offsets up to the ScrollView, e.g. ad Y 40 in a stack at Y 300 gives
            // top 340; a chain that never reaches the ScrollView returns false.
            var top = adView.Y;
            var vp = adView.Parent as VisualElement;
            while (vp != ScrollView)
            {
                if (vp != null)
                {
                    top += vp.Y;
                    vp = vp.Parent as VisualElement;
                }
                else
                {
                    return false;
                }
            }

            var elBottom = top + adView.Height;
            // The whole view must fit, e.g. scrollY 200 and height 600 give bottom 800, so top 340
            // and elBottom 590 pass.
            if (top >= scrollY && top <= bottom && elBottom >= scrollY && elBottom <= bottom && !adUnitsSeen.Contains(adView))
            {
                isVisible = true;
                adUnitsSeen.Add(adView);
            }

            return isVisible;
        }

        protected override bool ShouldReloadOnAppearing()
        {
            return false;
        }

        void Handle_Scrolled(object sender, ScrolledEventArgs args)
        {
            CheckAdUnitsVisible();
        }

        void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A height change can move ads into view without any scrolling.
            if (e.PropertyName.Equals("Height"))
            {
                CheckAdUnitsVisible();
            }
        }
    }
}

/*
 * Records an impression for the suggested-vendor ad the first time that ad view lies wholly inside
 * the scroll viewport. The check runs when the page appears, on each scroll, and when a Height
 * property changes. Tapping a date opens its picker only when the task's state allows it. A
 * vendor-list message, subscribed to once, refreshes the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FormsToolkit;
using ValviRa.ViewModel.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Tasks
{
	public partial class TaskDetailPage : TaskPageBase
	{
		/// <summary>
		/// Keeps repeated appearances from adding another message handler.
		/// </summary>
		bool isSubscribed;

		/// <summary>
		/// Ad views already counted, so each view yields at most one impression.
		/// </summary>
		private readonly HashSet<View> adUnitsSeen = new HashSet<View>();

		public TaskDetailPage ()
		{
			pageName = "Task Detail";

			InitializeComponent ();

			BindingContext = new TaskDetailViewModel(Navigation);
		}

		void Handle_Due_Date_Tapped (object sender, System.EventArgs e)
		{
			var vm = ViewModel as TaskDetailViewModel;
			if(vm != null && vm.Task.Completed) {
				return; //can not change completed tasks
			}

			if (DatePickerPopup.IsFocused) {
				DatePickerPopup.Unfocus ();
			}

			DatePickerPopup.ShowDatePicker ();
		}

		void Handle_Completed_Date_Tapped (object sender, System.EventArgs e)
		{
			var vm = ViewModel as TaskDetailViewModel;
			if(vm != null && vm.Task.DateCompleted == null) {
				return; //can not change completed date if task not completed
			}

			if (CompletedDatePickerPopup.IsFocused) {
				CompletedDatePickerPopup.Unfocus ();
			}

			CompletedDatePickerPopup.ShowDatePicker ();
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			CheckAdUnitsVisible ();

			if(!isSubscribed) {
				isSubscribed = true;
				MessagingService.Current.Subscribe ("Vendor_list_changed", (m) => {
					UpdatePage();
				});
			}
		}

		void Handle_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals ("Height")) CheckAdUnitsVisible ();
		}

		void Handle_Scrolled (object sender, ScrolledEventArgs args)
		{
			CheckAdUnitsVisible ();
		}

		void CheckAdUnitsVisible()
		{
			if (BindingContext is TaskDetailViewModel vm) {
				if (vm.IsSuggestedVendorVisible) {
					if (CheckVisible(suggestedVendorAdUnit)) {
						vm.RecordImpression("/YOUR_NETWORK_CODE/TaskDetailSuggestionNativeAdUnit");
					}
				}
			}
		}

		bool CheckVisible(View adView)
		{
			var isVisible = false;
			// Views under 5 units tall, such as ones not laid out yet, are never counted.
			if (adView.Height >= 5 && adView.IsVisible) {
				var top = ScrollView.ScrollY;
				var bottom = top + ScrollView.Height;
				var adTop = adView.Y;
				// Adds each parent's Y to put the ad in the scroll content's coordinates, stopping
				// early at a null parent.
				VisualElement parent = (VisualElement)adView.Parent;
				while (parent != ScrollView) {
					if(parent != null) {
						adTop += parent.Y;
						parent = parent.Parent as VisualElement;
					} else {
						break;
					}
				}
				var adBottom = adTop + adView.Height;
				// Both edges must fall within the viewport: with ScrollY 100 and height 500, an ad
				// from 550 to 630 passes the 600 limit and is not counted.
				var isOnscreen = adTop >= top && adTop <= bottom && adBottom >= top && adBottom <= bottom;
			
				if (isOnscreen && !adUnitsSeen.Contains (adView)) {
					isVisible = true;
					adUnitsSeen.Add (adView);
				}
			}
			return isVisible;
		}
	}
}

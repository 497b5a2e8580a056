/*
 * Builds a payment list page with a view model that gets the page's navigation, and calls
 * UpdatePage whenever a "Wedding_list_changed" message arrives.
 */
using System;
using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.Controls;
using ValviRa.ViewModel.Payment;
using ValviRa.Cells;
using ValviRa.Model;

namespace ValviRa.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentListPage : PaymentPageBase
    {
        /// <summary>
        /// OnAppearing runs each time the page is shown, so this flag keeps the message
        /// subscription from being added more than once.
        /// </summary>
        bool isSubscribed { get; set; } = false;

        public PaymentListPage()
        {
            pageName = "Payment List";
            InitializeComponent();

            BindingContext = new PaymentListViewModel(Navigation);
        }

        protected override bool ShouldReloadOnAppearing() => false;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isSubscribed)
            {
                isSubscribed = true;
                // The subscription is never removed here, so the handler stays registered after
                // the page first appears.
                MessagingService.Current.Subscribe("Wedding_list_changed", (_) =>
                {
                    UpdatePage();
                });
            }
        }
    }
}

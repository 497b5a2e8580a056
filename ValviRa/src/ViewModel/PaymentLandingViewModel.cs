/*
 * Entry screen for payments that either forwards to the payment list or lets the wedding owner
 * start payment setup. After the base class loads Wedding, a wedding whose payment setup is
 * complete is recorded as such in Settings, and this page is swapped for a PaymentListPage. The
 * setup command checks that the current person owns the wedding before pushing the setup page;
 * anyone else gets an alert instead.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages;
using ValviRa.Pages.Payments;
using ValviRa.ViewModel.Wedding;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class PaymentLandingViewModel : WeddingViewModelBase
    {

        public PaymentLandingViewModel(INavigation navigation) : base(navigation)
        {
           
        }
       
        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            if (Wedding.IsPaymentSetupComplete())
            {
                Settings.IsPaymentSetupComplete = true;

                var paymentListPage = new PaymentListPage();
                // The list page is inserted beneath the current top page, and the pop without
                // animation then removes this page, so Back from the list does not return here.
                Navigation.InsertPageBefore(paymentListPage, Navigation.NavigationStack.Last());
                await NavigationService.TryPopAsync(Navigation, false);
            }
        }

        ICommand showPaymentSetupPageCommand;
        public ICommand ShowPaymentSetupPageCommand =>
            showPaymentSetupPageCommand ?? (showPaymentSetupPageCommand = new Command(async () => await ShowPaymentSetupPageAsync()));

        private async Task ShowPaymentSetupPageAsync()
        {
            // The person is looked up by the id stored in Settings; a missing record is handled
            // the same as a non-owner.
            var person = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
            if (person != null && person.IsWeddingOwner)
            {
                var page = new PaymentSetupPage();
                await NavigationService.PushAsync(Navigation, page, true);
            }
            else
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Please ask the wedding project owner to set up payments.",
                    Cancel = "OK"
                });    
            }
        }
    }
}

/*
 * Wedding editor for the payment setup form that saves only once the payment details are complete.
 * ShouldSaveWedding blocks the save with an alert when fields are missing and otherwise defers to
 * the base check. After a save, NavigateOnWeddingSaveAsync marks setup complete in Settings,
 * returns to the root page without animation and then broadcasts "PaymentSetupCompleted".
 */
using System.Threading.Tasks;
using FormsToolkit;
using ValviRa.Helpers;
using ValviRa.Model.Extensions;
using ValviRa.ViewModel.Wedding;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class PaymentSetupViewModel : WeddingViewModelBase
    {
        public PaymentSetupViewModel(INavigation navigation) : base(navigation)
        {
        }
        
        protected override async Task<bool> ShouldSaveWedding()
        {
            if (!wedding.IsPaymentSetupComplete())
            {
                MessagingService.Current.SendMessage("message", new MessagingServiceAlert
                {
                    Title = "Missing Information",
                    Message = "Please complete the missing fields.",
                    Cancel = "OK"
                });
                return false;
            }
            return await base.ShouldSaveWedding();
        }

        protected override async Task NavigateOnWeddingSaveAsync()
        {
            Helpers.Settings.IsPaymentSetupComplete = true;
            await Navigation.PopToRootAsync(false);

            MessagingService.Current.SendMessage("PaymentSetupCompleted");
        }
    }
}

/*
 * Shows a thank-you after a business was contacted and then closes back past the contact flow.
 * Setting BusinessInfo rebuilds SuccessMessage with the business name, and CloseCommand trims the
 * navigation stack before popping.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using FormsToolkit;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class BusinessContactSuccessViewModel : ViewModelBase
    {
        string successMessage;

        public BusinessContactSuccessViewModel(INavigation navigation) : base(navigation) { }

        public string SuccessMessage { get => successMessage; set => SetProperty(ref successMessage, value); }

        ICommand closeCommand;
        public ICommand CloseCommand =>
            closeCommand ?? (closeCommand = new Command(async () => await CloseAsync()));

        private BusinessInfo businessInfo;
        public BusinessInfo BusinessInfo
        {
            get => businessInfo;
            set
            {
                SetProperty(ref businessInfo, value);
                // Rebuilt on every set; a null business leaves the name blank in the text.
                SuccessMessage = $"Thank you!\n\nWe will review your message. {BusinessInfo?.Name} will receive it shortly.";
            }
        }

        async Task CloseAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // remove this page and the contact biz page before popping
            if (Navigation.NavigationStack.Count > 3)
            {
                // Index Count - 2 is read afresh for each call, so the two removals take the two
                // pages just under this one. With [A, B, Detail, Intro, Success] the stack becomes
                // [A, B, Success] and the pop lands on B; with three pages or fewer nothing is
                // removed and the pop alone runs.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            await NavigationService.TryPopAsync(Navigation, true);

            IsBusy = false;
        }
    }
}

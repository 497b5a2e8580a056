/*
 * Builds the add-payment page by passing the view model and list title to the base page, loading
 * the XAML layout, then binding the view model.
 */
using FormsToolkit;
using ValviRa.Model;
using ValviRa.ViewModel.Payment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPaymentPage : PaymentPageBase
    {
        #region Constructors

        public AddPaymentPage(ValviRa.ViewModel.TaskViewModelBase viewModel, string listTitle) : base(viewModel, listTitle)
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = viewModel;
        }

        #endregion Constructors
    }
}

/*
 * Builds the payment memo edit screen by setting the inherited page name, loading the compiled
 * XAML layout, then binding a view model that receives this page's navigation.
 */
using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentMemoEditPage : PaymentPageBase
    {
        public PaymentMemoEditPage()
        {
            pageName = "Payment Memo Edit";
            InitializeComponent();

            BindingContext = new PaymentMemoEditViewModel(Navigation);
        }
    }
}

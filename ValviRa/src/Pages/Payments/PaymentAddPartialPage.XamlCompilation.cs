using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.Pages;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Payments {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentAddPartialPage : PaymentPageBase {
	}
}

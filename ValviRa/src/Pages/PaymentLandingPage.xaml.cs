/*
 * Sets the page's name, loads its compiled XAML, then attaches a payment landing view model as the
 * binding context.
 */
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentLandingPage : WHModelPage
	{
		public PaymentLandingPage () : base ()
		{
			pageName = "Payment Landing";
			InitializeComponent ();

			// The view model receives this page's Navigation object.
			BindingContext = new ViewModel.PaymentLandingViewModel (Navigation);
		}
	}
}

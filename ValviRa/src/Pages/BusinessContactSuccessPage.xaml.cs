/*
 * Shows a business-contact success page whose view model gets this page's navigation, and forwards
 * an assigned business record into that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BusinessContactSuccessPage : WHModelPage
	{
		public BusinessContactSuccessPage ()
		{
			pageName = "BusinessContactSuccessPage";
			InitializeComponent ();
			BindingContext = new BusinessContactSuccessViewModel(Navigation);
		}

		public BusinessInfo BusinessInfo
		{
			set
			{
				// The value is kept only when ViewModel is a BusinessContactSuccessViewModel;
				// otherwise it is silently dropped.
				if(ViewModel is BusinessContactSuccessViewModel bcsvm)
				{
					bcsvm.BusinessInfo = value;
				}
			}
		}
    }
}

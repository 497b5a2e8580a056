/*
 * Sets the page name, builds the XAML view, then binds a PremiumViewModel that receives this
 * page's Navigation.
 */
using ValviRa.Pages.Vendors;
using ValviRa.ViewModel;
using Xamarin.Forms;

namespace ValviRa.Pages
{
    public partial class PremiumPage : VendorPageBase
    {
        
		public PremiumPage()
		{
            pageName = "Premium";            
            InitializeComponent();
			// The view model is given this page's Navigation instance.
			BindingContext = new PremiumViewModel(Navigation);
		}
    }
}

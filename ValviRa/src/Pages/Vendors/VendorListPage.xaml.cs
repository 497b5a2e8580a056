/*
 * Shows the vendor list page, binding it to a view model built with this page's Navigation, opting
 * out of reloading on appearance, and letting callers switch the list to its search segment.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Newtonsoft.Json;
using ValviRa.Controls;
using ValviRa.Cells;
using FormsToolkit;
using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class VendorListPage : VendorPageBase
    {
        public VendorListPage ()
        {
            pageName = "Vendor List";
            InitializeComponent ();

            // The view model is created after InitializeComponent.
            BindingContext = new VendorListViewModel(Navigation);
        }


        protected override bool ShouldReloadOnAppearing()
        {
            return false;
        }

		public void ShowSearchTab()
		{
			// Does nothing if ViewModel is not a VendorListViewModel.
			if (this.ViewModel is VendorListViewModel viewModel)
			{
				viewModel.SelectedSegment = VendorListViewModel.Search;
			}
		}
	}


}

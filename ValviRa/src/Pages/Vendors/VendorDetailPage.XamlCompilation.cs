using Xamarin.Forms.Xaml;

using ValviRa.ViewModel.Vendor;

namespace ValviRa.Pages.Vendors {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorDetailPage : VendorPageBase {
    }
}

/*
 * Loads the wedding profile page's compiled XAML and binds it to a view model.
 */
using ValviRa.Controls;
using ValviRa.ViewModel.Wedding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeddingProfilePage : WeddingPageBase {
        public WeddingProfilePage() {
            InitializeComponent();

            // Each page gets a new view model, so pages share no state through it.
            BindingContext = new WeddingProfileViewModel();
        }
    }
}

/*
 * Builds the wedding profile page by setting its name, creating its components, then binding a
 * view model that receives this page's navigation.
 */
using ValviRa.Controls;

namespace ValviRa.Pages {
    public partial class WeddingProfilePage : WeddingPageBase {
        public WeddingProfilePage() {
            pageName = "Wedding Profile";
            InitializeComponent();
            BindingContext = new ValviRa.ViewModel.Wedding.WeddingProfileViewModel(Navigation);
        }
    }
}

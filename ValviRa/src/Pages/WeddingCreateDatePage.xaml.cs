/*
 * Sets up the wedding date creation page: it sets the inherited page name, loads the compiled
 * XAML, then binds a view model that receives this page's navigation.
 */
using ValviRa.ViewModel.Wedding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeddingCreateDatePage : Controls.WHModelPage
    {
        public WeddingCreateDatePage

            ()
        {
            pageName = "Wedding Create Date";
            InitializeComponent();

            BindingContext = new WeddingCreateDateViewModel(Navigation);
        }
    }
}

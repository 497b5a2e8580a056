/*
 * Sets up the wedding-names page: binds a view model given this page's Navigation, then focuses
 * FirstEntry half a second after the page appears.
 */
using System;
using System.Threading.Tasks;
using ValviRa.ViewModel.Wedding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Controls;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeddingCreateNamesPage : WHModelPage
    {
        public WeddingCreateNamesPage()
        {
            pageName = "Wedding Create";
            InitializeComponent();

            BindingContext = new WeddingCreateNamesViewModel(Navigation);
        }
        async protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing is async void, so this delay does not hold up its caller; focus is set
            // only once the wait ends.
            await Task.Delay(500);
            FirstEntry.Focus();
        }
    }
}

/*
 * Code-behind for a page that binds to a view model built with the page's navigation, then moves
 * keyboard focus to the first entry half a second after each appearance, once base handling has
 * run.
 */
using System.Threading.Tasks;
using ValviRa.Controls;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitationManualAcceptPage : WHModelPage
    {
        public InvitationManualAcceptPage()
        {
            pageName = "Invitation Manual Accept";
            InitializeComponent();
            BindingContext = new InvitationManualAcceptViewModel(Navigation);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await Task.Delay(500);
            FirstEntry.Focus();
        }
    }
}

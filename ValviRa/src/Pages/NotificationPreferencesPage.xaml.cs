/*
 * Loads a XAML page and binds it to a NotificationPreferencesViewModel that receives this page's
 * Navigation.
 */
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class NotificationPreferencesPage : WeddingPersonPageBase
    {
        public NotificationPreferencesPage()
        {
            // Set before InitializeComponent, so pageName already holds this value while the XAML
            // loads.
            pageName = "Notification Preferences";
            InitializeComponent();
            BindingContext = new NotificationPreferencesViewModel(Navigation);
        }
    }
}

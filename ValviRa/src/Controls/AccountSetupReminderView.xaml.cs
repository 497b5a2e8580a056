using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AccountSetupReminderView : ContentView
    {
        public AccountSetupReminderView()
        {
            // Bindings expect an IAccountSetupReminderSource context from the parent page; a tap
            // runs its ShowAccountEditCommand.
            InitializeComponent ();
        }
    }
}

/*
 * Builds the conversation list page: it names itself, loads its compiled XAML, binds a view model
 * holding the page's navigation, and sets a refresh message key.
 */
using ValviRa.Controls;
using ValviRa.Model;
using ValviRa.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationListPage : WHModelPage
    {
        public ConversationListPage()
        {
            pageName = "Conversation List";
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model, which is given this
            // page's Navigation.
            BindingContext = new ConversationListViewModel(Navigation);
            RefreshPageMessageKey = "Conversation_list_changed";
        }
    }
}

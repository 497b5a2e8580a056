/*
 * Sets up the chat account selection page: it names the page, builds its XAML layout, binds a view
 * model that is given this page's Navigation, and sets a refresh message key.
 */
using ValviRa.Controls;
using ValviRa.ViewModel;
using Xamarin.Forms;

namespace ValviRa.Pages
{
    public partial class ChatAccountSelectPage : WHModelPage
    {
        public ChatAccountSelectPage()
        {
            pageName = "Chat Account Select";

            InitializeComponent();

            BindingContext = new ChatAccountSelectViewModel(Navigation);

            RefreshPageMessageKey = "WeddingPerson_list_changed";
        }
    }
}

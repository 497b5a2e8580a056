/*
 * Sets up the contact selection page by naming and titling it, loading its XAML layout, and
 * binding it to a view model that receives this page's Navigation.
 */
using ValviRa.Controls;
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public partial class ContactSelectPage : GuestPartyPageBase
    {
        public ContactSelectPage()
        {
            pageName = "Contact Select";
            InitializeComponent();
            BindingContext = new ViewModel.GuestList.ContactSelectViewModel(Navigation);
            Title = "Select a Contact";
        }
    }
}

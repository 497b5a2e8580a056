/*
 * Exposes the page's WeddingPerson by passing reads and writes to its ViewModel when that is a
 * WeddingPersonViewModelBase, and sets the page's refresh message key.
 */
using ValviRa.Model;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages
{
    public class WeddingPersonPageBase : ValviRa.Controls.WHModelPage
    {
        public WeddingPersonPageBase()
        {
            RefreshPageMessageKey = "WeddingPerson_list_changed";
        }

        public WeddingPerson WeddingPerson
        {
            get => (ViewModel as WeddingPersonViewModelBase)?.WeddingPerson;
            // Any other or null ViewModel makes this setter drop the value, and the getter returns
            // null, so assign the ViewModel first.
            set
            {
                if(ViewModel is WeddingPersonViewModelBase viewModel)
                    viewModel.WeddingPerson = value;
            }
        }
    }
}

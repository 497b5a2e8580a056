/*
 * Shows an invitation's status by binding a new view model built from the page's navigation, and
 * passes the Invitation property through to that view model.
 */
using ValviRa.Model;
using ValviRa.Controls;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
    public partial class InvitationStatusPage : WHModelPage
    {
        public InvitationStatusPage()
        {
            pageName = "Invitation Status";
            InitializeComponent();

            BindingContext = new InvitationStatusViewModel(Navigation);
        }

        public Invitation Invitation
        {
		    // When ViewModel is not an InvitationStatusViewModel, this returns null and the setter
		    // does nothing.
		    get { return (ViewModel as InvitationStatusViewModel)?.Invitation; }
		    set { if (ViewModel is InvitationStatusViewModel vm) { vm.Invitation = value; } }
	    }
    }
}

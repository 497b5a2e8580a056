/*
 * Builds the team invite page, whose bindings use a TeamInviteViewModel that shares this page's
 * Navigation, and which sets a refresh message key.
 */
using ValviRa.Controls;
using ValviRa.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsToolkit;


namespace ValviRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeamInvitePage : WHModelPage
	{ 

		public TeamInvitePage ()
		{
            pageName = "Team Invite";
			InitializeComponent ();

			BindingContext = new TeamInviteViewModel (Navigation);
            RefreshPageMessageKey = "Wedding_list_changed";
		}

         

	}
}

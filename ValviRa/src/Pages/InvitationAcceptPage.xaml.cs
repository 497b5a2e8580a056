/*
 * Shows an invitation-accept screen whose bindings come from an InvitationAcceptViewModel built
 * from the given invitation info, and moves keyboard focus to FirstEntry once the page appears.
 */
using System;
using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Services;
using System.Threading.Tasks;

namespace ValviRa.Pages
{
    public partial class InvitationAcceptPage : WHModelPage
    {
		public InvitationAcceptPage(InvitationInfo invitationInfo)
        {
			
            pageName = "Invitation Accept";
            InitializeComponent();

            // The view model gets this page's Navigation, so any navigation it does runs through
            // this page's stack.
            BindingContext = new InvitationAcceptViewModel(Navigation,invitationInfo);
        }
        
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Focus waits 500 ms after appearing instead of being set at once.
            await Task.Delay(500);
            FirstEntry.Focus();
        }
    }
}

/*
 * Builds the grouped planning team list, with pending invitations, the couple and the rest of the
 * team each as a titled group. LoadPageAsync rebuilds TeamAndInvitations from the invitation and
 * wedding person stores, fills in missing display roles and leaves out empty groups.
 * ShowDetailCommand opens a page chosen by the type of the tapped item. A separate command opens
 * the invite page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class PlanningTeamViewModel : ViewModelBase
    {
        public PlanningTeamViewModel(INavigation navigation) : base(navigation) { }

        ICommand showDetailCommand;
        public ICommand ShowDetailCommand =>
           showDetailCommand ?? (showDetailCommand = new Command<object>(async (item) => await ShowDetailAsync(item)));

        /// <summary>
        /// The item's type decides the page: a WeddingPerson opens AccountDetailPage, an Invitation
        /// opens InvitationStatusPage, and any other object is ignored.
        /// </summary>
        private async Task ShowDetailAsync(object item)
        {
            if (item is WeddingPerson person)
            {
                var page = new AccountDetailPage {WeddingPerson = person};
                await NavigationService.PushAsync(Navigation, page);
            }

            if (item is Invitation invitation)
            {
                var page = new InvitationStatusPage {Invitation = invitation};
                await NavigationService.PushAsync(Navigation, page);
            }
        }

        ICommand showTeamInvitePageCommand;
        public ICommand ShowTeamInvitePageCommand =>
            showTeamInvitePageCommand ?? (showTeamInvitePageCommand = new Command(async () =>  await ShowTeamInvitePageAsync()));

        private async Task ShowTeamInvitePageAsync()
        {
            var page = new TeamInvitePage();
            await NavigationService.PushAsync(Navigation, page);
        }

        /// <summary>
        /// These two private collections hold the latest store results; the view reads them only
        /// through the groups in TeamAndInvitations.
        /// </summary>
        MvvmHelpers.ObservableRangeCollection<Invitation> Invitations { get; } =
            new MvvmHelpers.ObservableRangeCollection<Invitation>();

        MvvmHelpers.ObservableRangeCollection<WeddingPerson> PlanningTeam { get; } =
            new MvvmHelpers.ObservableRangeCollection<WeddingPerson>();

        public MvvmHelpers.ObservableRangeCollection<Grouping<string, object>> TeamAndInvitations { get; } =
            new MvvmHelpers.ObservableRangeCollection<Grouping<string, object>>();
        
        public override async Task LoadPageAsync(bool sync = false)
        {
            // Checked before the base load, so a second call made during a load does nothing at
            // all.
            if (IsBusy)
                return;

            await base.LoadPageAsync(sync);
            
            try
            {
                IsBusy = true;
                
                // Clearing first means each load rebuilds the groups in a fixed order:
                // invitations, then the couple, then the planning team.
                TeamAndInvitations.Clear();

                var invitations = await StoreManager.InvitationStore.GetPendingInvitesAsync();
                Invitations.ReplaceRange(invitations);
                // The invitation group is added only when at least one invitation is pending, so
                // an empty section never appears.
                if (Invitations.Count > 0)
                {
                    var invitationGroup = new Grouping<string, object>("Pending Invitations", Invitations);
                    TeamAndInvitations.Add(invitationGroup);
                }
                
                var items = await StoreManager.WeddingPersonStore.GetItemsAsync(sync);
                // personList is its own List, separate from PlanningTeam, so the RemoveAll below
                // changes only the Planning Team group and not PlanningTeam.
                var personList = items.ToList();
                PlanningTeam.ReplaceRange(personList);
                
                // Calculate roles
                foreach (var person in personList)
                {
                    // Roles already computed are kept; only null DisplayRole values are fetched,
                    // with one awaited call per person.
                    if (person.DisplayRole == null)
                    {
                        person.DisplayRole = await person.GetPlanningTeamDisplayRoleAsync();
                    }
                }

                // Grouping
                var coupleGroup = PlanningTeam.FilterTheCouple().ToList();
                if (coupleGroup.Any())
                {
                    // Only the first group returned by FilterTheCouple is shown. People whose
                    // WeddingRole starts with "weddingName" are then removed from personList so
                    // they do not appear twice; a null WeddingRole counts as no match.
                    TeamAndInvitations.Add(coupleGroup.First());
                    
                    // Remove the Couple from the Planning Team
                    personList.RemoveAll(x => x.WeddingRole?.StartsWith("weddingName", StringComparison.Ordinal) ?? false);
                }

                var planningGroup = new Grouping<string, object>("Planning Team", personList);
                // If everyone landed in the couple group, the planning group is empty and is left
                // out.
                if (planningGroup.Any())
                {
                    TeamAndInvitations.Add(planningGroup);  
                }
            }
            catch (Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

/*
 * Lets the user pick a role for themselves or for someone else from a grouped list, with one extra
 * entry that opens a second list of professional roles. LoadPageAsync fetches roles for the
 * current Wedding, appends the "Other wedding professional" placeholder to the first list,
 * preselects the role whose name matches RoleToSelect and groups the roles. Tapping the
 * placeholder pushes a new RoleSelectPage in professionals mode; tapping any other role selects
 * it. The Done command publishes the selection as a "RoleSelected" message.
 */
using System;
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
    public class RoleSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once per view model and compared with Equals in SelectRole, so only this
        /// instance opens the professionals page.
        /// </summary>
        readonly Role otherProfessionalsRole;

        public MvvmHelpers.ObservableRangeCollection<Role> Roles { get; } =
            new MvvmHelpers.ObservableRangeCollection<Role>();

        public MvvmHelpers.ObservableRangeCollection<Grouping<string, Role>> RolesSorted { get; } = new MvvmHelpers.ObservableRangeCollection<MvvmHelpers.Grouping<string, Role>>();

        public Role RoleToSelect { get; set; }

        Role selectedRole;
        public Role SelectedRole {
            get { return selectedRole; }
            // The previous role's highlight is cleared before the new role is stored, so at most
            // one role has IsSelectedInList true; setting null just clears the highlight.
            set {
                if (selectedRole != null) {
                    selectedRole.IsSelectedInList = false;
                }
                SetProperty(ref selectedRole, value);
                if (value != null) {
                    value.IsSelectedInList = true;
                }
            }
        }

        /// <summary>
        /// These flags are set by the caller before loading; they shape both the role query and the
        /// title and button labels.
        /// </summary>
        public bool IsCurrentUsersRole { get; set; }

        public bool IsCreatingWedding { get; set; }

        public bool IsShowingProfessionals { get; set; }

        public RoleSelectViewModel(INavigation navigation) : base(navigation)
        {
            otherProfessionalsRole = new Role()
            {
                DisplayName = "Other wedding professional",
                InvitationDisplayName = "Other wedding professional",
            };
        }

        private void FilterRoles()
        {
            RolesSorted.ReplaceRange(Roles.FilterRoles(IsShowingProfessionals, IsCurrentUsersRole));
        }

        public string PageTitle => IsCurrentUsersRole ? "Select Your Role" : "Select Role";

        public string DoneButtonLabel => IsCreatingWedding ? "Next" : "Done";

        ICommand selectRoleCommand;
        public ICommand SelectRoleCommand =>
            selectRoleCommand ?? (selectRoleCommand = new Command<Role>(async (role) => await SelectRole(role)));

        private async Task SelectRole(Role role)
        {
            if (Equals(role, otherProfessionalsRole))
            {
                // The new page gets the same current-user and creation flags, true for showing
                // professionals, and the same Wedding.
                var page = new RoleSelectPage(IsCurrentUsersRole, IsCreatingWedding, true) { Wedding = Wedding };
                await NavigationService.PushAsync(Navigation, page, true);
            }
            else
            {
                SelectedRole = role;
            }
        }
        
        ICommand doneButtonCommand;
        public ICommand DoneButtonCommand =>
            doneButtonCommand ?? (doneButtonCommand = new Command(() => { UseSelectedRole(); }));

        private void UseSelectedRole()
        {
            // Done with no role selected does nothing.
            if (SelectedRole != null)
            {
                MessagingService.Current.SendMessage("RoleSelected", SelectedRole);
            }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            if (IsBusy)
                return;
            await base.LoadPageAsync(sync);
            try
            {
                IsBusy = true;

                var roles = await StoreManager.RoleStore.GetItemsForWeddingAsync(Wedding, IsCurrentUsersRole, IsCreatingWedding);
               
                Roles.ReplaceRange(roles);
                // Professionals mode gets no placeholder, so its list cannot open yet another
                // nested page.
                if (!IsShowingProfessionals)
                {
                    Roles.Add(otherProfessionalsRole);
                }

                Role role = null;

                // RoleToSelect is matched by Name against the loaded roles and then cleared, so
                // only one load uses it.
                if (RoleToSelect != null) {
                    foreach (var r in Roles)
                    {
                        if (Equals(r.Name, RoleToSelect.Name))
                        {
                            role = r;
                            break;
                        }
                    }
                    RoleToSelect = null;
                }

                FilterRoles();

                // This runs on every load, so a load with no matching RoleToSelect leaves nothing
                // selected.
                SelectedRole = role;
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

/*
 * Builds a role-selection page and gives it a view model made from the constructor flags and the
 * page's Navigation. The title depends on whether the current user's own role is being picked, and
 * RoleToSelect passes through to that view model.
 */
using Xamarin.Forms;
using ValviRa.Model;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
    /// <summary>
    /// Page which shows a Select Role association.
    /// </summary>
	public partial class RoleSelectPage : Controls.WHModelPage
	{
        public RoleSelectPage(bool isCurrentUsersRole, bool isCreatingWedding = false, bool isShowingProfessionals = false)
        {
            pageName = "Role Select";

            InitializeComponent ();

            // The three flags are set on the view model before it becomes the binding context.
            RoleSelectViewModel model = new RoleSelectViewModel(Navigation)
            {
                IsCreatingWedding = isCreatingWedding,
                IsShowingProfessionals = isShowingProfessionals,
                IsCurrentUsersRole = isCurrentUsersRole,
            };
           
            BindingContext = model;

            if (isCurrentUsersRole)
            {
                Title = "Select Your Role";
            }
            else
            {
                Title = "Select Role";
            }
        }

        /// <summary>
        /// Gets and sets the RoleToSelect property of the RoleSelectViewModel.
        /// </summary>
        /// <value>The RoleToSelect.</value>
        public Role RoleToSelect
        {
            get
            {
                // Yields null when ViewModel is not a RoleSelectViewModel.
                return (ViewModel as RoleSelectViewModel)?.RoleToSelect;
            }

            set
            {
                // With any other view model type, the assignment is silently dropped.
                if (ViewModel is RoleSelectViewModel viewModel)
                {
                    viewModel.RoleToSelect = value;
                }
            }
        }
	}
}

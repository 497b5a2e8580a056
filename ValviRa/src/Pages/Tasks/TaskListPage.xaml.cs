/*
 * Builds the task list page from its compiled XAML, binds a TaskListViewModel holding this page's
 * Navigation, and returns false from the base page's reload-on-appearing check.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.Controls;
using ValviRa.Behaviors;
using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.Cells;
using TaskViewModel = ValviRa.ViewModel.Tasks;

namespace ValviRa.Pages.Tasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskListPage : TaskPageBase
    {
        #region Constructor

        public TaskListPage() : base()
        {
            pageName = "Task List";

			InitializeComponent();

			// The view model receives this page's Navigation so it can move between pages on its
			// own.
			BindingContext = new TaskViewModel.TaskListViewModel(Navigation);
		}

        protected override bool ShouldReloadOnAppearing()
        {
            return false;
        }

        #endregion
    }
}

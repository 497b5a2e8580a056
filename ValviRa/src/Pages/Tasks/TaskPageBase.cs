/*
 * Task pages get a Task property that forwards to the bound TaskViewModelBase, and set
 * RefreshPageMessageKey when constructed.
 */
using System.Threading.Tasks;
using ValviRa.Controls;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.Tasks
{
    public class TaskPageBase : WHModelPage
    {
        protected TaskPageBase()
        {
            this.RefreshPageMessageKey = "Task_list_changed";
        }

        public Model.Task Task
        {
            get => (this.ViewModel as ViewModel.Tasks.TaskViewModelBase)?.Task;
            // With no TaskViewModelBase bound, assignments are ignored and the getter returns
            // null.
            set
            {
                if (this.ViewModel is ViewModel.Tasks.TaskViewModelBase viewModel)
                    viewModel.Task = value;
            }
        }
    }
}

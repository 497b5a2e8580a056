/*
 * Reuses TaskViewModelBase to edit a task's name. The only behaviour it adds is in
 * NavigateOnTaskSaveAsync, which pops the current page with animation once the task is saved.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ValviRa.DataStore;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;

namespace ValviRa.ViewModel.Tasks
{
    using Task = System.Threading.Tasks.Task;

    public class TaskNameEditViewModel : TaskViewModelBase
    {
        public TaskNameEditViewModel(INavigation navigation) : base(navigation)
        {}

        protected override async Task NavigateOnTaskSaveAsync()
        {
            await NavigationService.TryPopAsync(Navigation, true);
        }
    }
}

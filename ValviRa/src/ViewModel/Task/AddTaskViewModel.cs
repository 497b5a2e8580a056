/*
 * Backs a modal form that creates a new task with its due date preset to today. The task is
 * written to the store only when its name has some non-whitespace text. After a save, the same
 * cancel path is reused to close the modal. Both saving and cancelling are guarded by IsBusy.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Extensions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Tasks
{
    using Task = System.Threading.Tasks.Task;

    public class AddTaskViewModel : TaskViewModelBase
    {
        public AddTaskViewModel(INavigation navigation)
            : base(navigation)
        {
            Task = new Model.Task();
            // Date drops the time part, so the default due date is midnight of the current local
            // day.
            task.DueDate = DateTimeOffset.Now.Date; // Default to today
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () => await CancelAsync());
            }
        }
        /// <summary>
        /// Skips the call if busy and leaves IsBusy set afterwards, so repeated cancel taps during
        /// the pop do nothing. It also stops listening to the task's property changes before the
        /// modal is removed.
        /// </summary>
        private async Task CancelAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            Task.PropertyChanged -= TaskPropertyChanged;
            await NavigationService.TryPopModalAsync(Navigation, true);
        }

        protected override bool ShouldSaveTask()
        {
            // A name of null, empty or only spaces blocks the save.
            return !string.IsNullOrWhiteSpace(task.Name);
        }

        /// <summary>
        /// IsBusy is cleared in finally even if the insert throws, so the form does not stay
        /// locked.
        /// </summary>
        protected override async Task SaveTheTask()
        {
            IsBusy = true;

            try
            {
                if (task != null)
                {
                    await TaskStore.InsertAsync(task);
                }
            }
            finally
            {
                IsBusy = false;
            }

        }

        protected override async Task NavigateOnTaskSaveAsync()
        {
            // SaveTheTask has already reset IsBusy by this point, so CancelAsync passes its busy
            // check and closes the modal.
            await CancelAsync();
        }
    }
}

/*
 * Lists the tasks linked to the current vendor, split by a two-value segment: to-do tasks grouped
 * by date, or completed tasks. The base load fills Tasks. This load then copies them into
 * TasksFiltered, fills in missing category and vendor type names, groups them into TasksGrouped
 * for the view and sets an empty-state message. Changing SelectedSegment runs the load again, and
 * a flag stops loads from overlapping.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using FormsToolkit;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Tasks;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.Vendor
{
    public class VendorTaskListViewModel : VendorViewModelBase
    {
        /// <summary>
        /// Holds the same task objects as the base Tasks list and is refreshed on each load.
        /// </summary>
        public ObservableRangeCollection<Model.Task> TasksFiltered { get; } = new ObservableRangeCollection<Model.Task>();
        /// <summary>
        /// The list the view binds to, rebuilt by SortTasks from TasksFiltered.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, Model.Task>> TasksGrouped { get; } = new ObservableRangeCollection<Grouping<string, Model.Task>>();

        public VendorTaskListViewModel(INavigation navigation)
            : base(navigation)
        {
        }

        private async Task ShowTaskDetailAsync(Model.Task task)
        {
            if (task != null)
            {
                var page = new TaskDetailPage() { Task = task };
                await NavigationService.PushAsync(Navigation, page);
            }
        }

        private void SortTasks()
        {
            IEnumerable<Grouping<string, Model.Task>> taskGrouping = null;
            // Only segment values 0 and 1 are handled here.
            switch (SelectedSegment)
            {
                case ToDo:
                    taskGrouping = TasksFiltered.FilterAndGroupByDate();
                    break;
                case Completed:
                    taskGrouping = TasksFiltered.FilterCompleted();
                    break;
            }

            TasksGrouped.ReplaceRange(taskGrouping);
        }

        private bool noTasksFound;
        public bool NoTasksFound
        {
            get { return noTasksFound; }
            set { SetProperty(ref noTasksFound, value); }
        }

        private string noTasksFoundMessage;
        public string NoTasksFoundMessage
        {
            get { return noTasksFoundMessage; }
            set { SetProperty(ref noTasksFoundMessage, value); }
        }

        const int ToDo = 0;
        const int Completed = 1;

        private int selectedSegment;
        /// <summary>
        /// "new" hides the base member of the same name, so this setter is reached only through
        /// references typed as this class.
        /// </summary>
        public new int SelectedSegment
        {
            get { return selectedSegment; }
            set
            {
                // Choosing the same segment again skips the reload.
                if (value == selectedSegment)
                    return;
                SetProperty(ref selectedSegment, value);
                // Runs the load again, which calls SortTasks for the new segment; if a load is
                // already running, the isLoading guard drops this one.
                LoadPageCommand?.Execute(false);
            }
        }

        #region Commands

        private ICommand showTaskDetailCommand;
        public ICommand ShowTaskDetailCommand => showTaskDetailCommand ?? (showTaskDetailCommand = new Command<Model.Task>(async (task) =>
        {
             await ShowTaskDetailAsync(task);
        }));

        #endregion

        #region Loading

        /// <summary>
        /// isInitialized limits the busy indicator to the first load, and isLoading blocks a second
        /// load from starting while one runs.
        /// </summary>
        private bool isInitialized;
        private bool isLoading;
        public override async Task LoadPageAsync(bool sync = false)
        {
            if (isLoading)
                return;

            try
            {
                isLoading = true;

                // IsBusy is set only after the base load, because the base returns early while
                // IsBusy is true.
                await base.LoadPageAsync(sync);

                if (!isInitialized)
                {
                    IsBusy = true;
                }

                NoTasksFound = false;
                TasksFiltered.ReplaceRange(Tasks);
                // Names are looked up only when missing, so later loads skip the lookups;
                // TasksFiltered holds the same objects and so sees the names.
                foreach (var task in Tasks)
                {
                    if (task.CategoryName == null)
                        task.CategoryName = await task.GetCategoryNameAsync();
                    if (task.VendorTypeName == null)
                        task.VendorTypeName = await task.GetVendorTypeNameAsync();
                }

                SortTasks();

                // Emptiness is judged on the grouped result, so tasks filtered out by the current
                // segment count as none found.
                if (TasksGrouped.Count == 0)
                {
                     NoTasksFoundMessage = "No Tasks Found";
                    NoTasksFound = true;
                }
                else
                {
                    NoTasksFound = false;
                }
                isInitialized = true;
            }
            catch (System.Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                // IsBusy passes through true even on later loads that never set it, and ends at
                // false.
                IsBusy = true;
                IsBusy = false;
                isLoading = false;
            }
        }
        #endregion
    }
}

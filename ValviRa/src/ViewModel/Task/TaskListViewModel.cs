/*
 * Backs a task list screen. It loads tasks from the task store, fills in missing category and
 * vendor type names, then groups them by the chosen segment (date, type or completed) into
 * TasksGrouped for display. Tasks holds the raw load, TasksFiltered is a copy that the grouping
 * helpers read, and TasksGrouped is the result the list binds to. Changing SelectedSegment reruns
 * the whole load through LoadPageCommand. An empty grouping sets NoTasksFound along with a
 * message. Tapping a task pushes its detail page, and the add command opens a modal add page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Pages.Tasks;

namespace ValviRa.ViewModel.Tasks
{
    using Task = System.Threading.Tasks.Task;

    public class TaskListViewModel : ViewModelBase
    {
        public ObservableRangeCollection<Model.Task> Tasks { get; } = new ObservableRangeCollection<Model.Task>();

        public ObservableRangeCollection<Model.Task> TasksFiltered { get; } = new ObservableRangeCollection<Model.Task>();

        public ObservableRangeCollection<Grouping<string, Model.Task>> TasksGrouped { get; } = new ObservableRangeCollection<Grouping<string, Model.Task>>();

        private Model.Task selectedTask;
        
        /// <summary>
        /// Segment indexes that SortTasks compares against SelectedSegment: 0 groups by date, 1
        /// groups by type, and 2 shows completed tasks.
        /// </summary>
        private const int ByDate = 0;
        private const int ByType = 1;
        private const int Completed = 2;
        
        public TaskListViewModel(INavigation navigation) : base(navigation)
        {
        }

        public Model.Task SelectedTask
        {
            get => selectedTask;
            set
            {
                OnPropertyChanged(nameof(SelectedTask));
                SetProperty(ref selectedTask, value);
            }
        }
        
        /// <summary>
        /// A null task only clears the selection. Otherwise the detail page is pushed, and
        /// SelectedTask is reset to null once the push returns, so no item stays selected.
        /// </summary>
        async Task ShowTaskDetailAsync(Model.Task task)
        {
            SelectedTask = task;
            
            if (task != null)
            {
                var taskDetailPage = new TaskDetailPage {Task = task};
                await NavigationService.PushAsync(Navigation, taskDetailPage, true);
                SelectedTask = null;
            }
        }
        
        async Task AddNewTask()
        {
            // The add page is wrapped in its own navigation page and shown modally above the list.
            var navPage = new WHNavigationPage(new AddTaskPage());
            await NavigationService.PushModalAsync(Navigation, navPage, true);
        }

        /// <summary>
        /// Regroups TasksFiltered according to SelectedSegment, then swaps the result into
        /// TasksGrouped with a single range replacement so bound lists refresh once.
        /// </summary>
        void SortTasks()
        {
            IEnumerable<Grouping<string, Model.Task>> sortedTasks = null;
            
            switch (SelectedSegment)
            {
                case ByDate:
                    sortedTasks = TasksFiltered.FilterAndGroupByDate();
                    break;
                case ByType:
                    sortedTasks = TasksFiltered.FilterAndGroupByType();
                    break;
                case Completed:
                    sortedTasks = TasksFiltered.FilterCompleted();
                    break;
            }
            
            TasksGrouped.ReplaceRange(sortedTasks);
        }

        private bool noTasksFound;
        public bool NoTasksFound
        {
            get => noTasksFound;
            set => SetProperty(ref noTasksFound, value);
        }
        
        private string noTasksFoundMessage;
        public string NoTasksFoundMessage
        {
            get => noTasksFoundMessage;
            set => SetProperty(ref noTasksFoundMessage, value);
        }
        
        private int selectedSegment;
        public int SelectedSegment
        {
            get => selectedSegment;

            set
            {
                // Only a real change triggers a reload. LoadPageCommand runs with false as its
                // sync argument, and the reload regroups the tasks under the new segment.
                if (value != selectedSegment)
                {
                    SetProperty(ref selectedSegment, value);
                    LoadPageCommand?.Execute(false);
                }
            }
        }

        private ICommand addTaskCommand;
        /// <summary>
        /// Commands are created on first access and then cached in their backing fields.
        /// </summary>
        public ICommand AddTaskCommand => 
            addTaskCommand ?? (addTaskCommand = new Command(async () => await AddNewTask()));
        
        ICommand showTaskDetailCommand;
        public ICommand ShowTaskDetailCommand => 
            showTaskDetailCommand ?? (showTaskDetailCommand = new Command<Model.Task>(async (task) => await ShowTaskDetailAsync(task)));

        bool isInitialized = false;
        bool isLoading = false;

        public override async Task LoadPageAsync(bool sync = false)
        {
            // isLoading blocks overlapping loads, such as a segment change that arrives while an
            // earlier load is still awaiting the store; the second call returns at once.
            if (isLoading)
            {
                return;
            }
            
            try 
            {
                isLoading = true;

                await base.LoadPageAsync(sync);
                
                // The busy indicator is shown only on the first load, so later reloads such as
                // segment switches run without it.
                if (!isInitialized)
                {
                    IsBusy = true;
                }

                NoTasksFound = false;

                Tasks.ReplaceRange(await StoreManager.TaskStore.GetItemsAsync(sync));

                // TasksFiltered is refilled from the fresh load before grouping, because SortTasks
                // reads only TasksFiltered.
                TasksFiltered.ReplaceRange(Tasks);
                
                // Missing names are looked up and awaited one task at a time, so every name is set
                // before SortTasks runs.
                foreach (Model.Task task in Tasks)
                {
                    if (task.CategoryName == null)
                    {
                        task.CategoryName = await task.GetCategoryNameAsync();
                    }

                    if (task.VendorTypeName == null)
                    {
                        task.VendorTypeName = await task.GetVendorTypeNameAsync();    
                    }
                }
                
                SortTasks();
                
                // NoTasksFound follows the grouped result rather than the raw load, so tasks that
                // the chosen grouping leaves out still count as none found.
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
            catch (Exception ex)
            {
                // Failures are reported through the "error" message instead of being thrown, and
                // the finally block still runs.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = true;
                IsBusy = false;
                // isLoading is cleared in every case, so a failed load never blocks the next one.
                isLoading = false;
            }
        }
    }
}

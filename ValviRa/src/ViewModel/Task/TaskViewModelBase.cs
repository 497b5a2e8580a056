/*
 * The Task setter moves the PropertyChanged subscription to the new task and starts loading its
 * vendor and missing category and vendor type names without waiting for it. Later VendorId changes
 * on the task repeat that loading. The date properties store date-only values and then raise the
 * dependent notifications through TaskDidChange. SaveTaskAsync runs these steps in order: the
 * ShouldSaveTask gate, SaveTheTask, detaching the handler, the "Task_list_changed" message,
 * NavigateOnTaskSaveAsync, and finally StoreManager.PushAsync.
 */
using MvvmHelpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Services;
using Xamarin.Forms;

namespace ValviRa.ViewModel.Tasks
{
    /// <summary>
    /// Shared base class for view models related to tasks. This handles display of a task and its vendor; 
    /// subclasses are responsible for choosing how to save tasks and where to navigate afterwards.
    /// </summary>
    public class TaskViewModelBase : ViewModelBase
    {
        protected ValviRa.Model.Task task;
        protected ValviRa.DataStore.Abstractions.ITaskStore TaskStore => StoreManager.TaskStore;

        private Model.Vendor vendor;
        private ICommand saveTaskCommand;
        private ICommand showTaskVendorListCommand;
        private ICommand initializeRelationshipsCommand;

        protected TaskViewModelBase(INavigation navigation = null)
             : base(navigation)
        {
        }

        public Model.Task Task
        {
            get { return task; }
            set
            {
                // Unsubscribes the old task so its later VendorId changes no longer reload this
                // view model's relationships.
                if (this.task != null)
                {
                    task.PropertyChanged -= TaskPropertyChanged;
                }

                // Tasks equal by id, so SetProperty would keep the copy read before; a reload must replace it.
                task = value;
                OnPropertyChanged();

                if (value != null)
                {
                    value.PropertyChanged += TaskPropertyChanged;

                    // The command starts InitializeRelationshipsAsync without waiting, so Vendor
                    // and the names may fill in after the setter returns.
                    InitializeRelationshipsCommand.Execute(null);
                }
            }
        }

        public Model.Vendor Vendor
        {
            get { return vendor; }
            // Assigned even when equal: a vendor re-read from the store equals (same Id) the one held.
            set { vendor = value; OnPropertyChanged(); }
        }
        public virtual DateTime DueDate
        {
            // A task with no due date displays the current time; reading it does not write
            // anything back.
            get { return task?.DueDate?.LocalDateTime ?? DateTime.Now; }
            set
            {
                if (task != null)
                {
                    // Only the day is kept. IsSuggested is cleared because the date now comes from
                    // this setter.
                    task.DueDate = value.Date;
                    task.IsSuggested = false;
                    TaskDidChange();
                }
            }
        }

        public virtual DateTime CompletedDate
        {
            get { return task?.DateCompleted?.LocalDateTime ?? DateTime.Now; }
            set
            {
                if (task != null)
                {
                    task.DateCompleted = value.Date;
                    TaskDidChange();
                }
            }
        }

        protected void TaskDidChange()
        {        
            OnPropertyChanged(nameof(Task));
            OnPropertyChanged(nameof(DueDate));
            OnPropertyChanged(nameof(CompletedDate));
            // These two names are not declared in this class; they are raised as strings for
            // bindings that use them.
            OnPropertyChanged("IsPastDue");
            OnPropertyChanged("IsNotPastDue");
        }

        public ICommand SaveTaskCommand => saveTaskCommand ?? (saveTaskCommand = new Command(async () => await SaveTaskAsync()));

        async System.Threading.Tasks.Task SaveTaskAsync()
        {
            // A save while busy is dropped silently, not queued.
            if (IsBusy)
                return;

            if (ShouldSaveTask())
            {
                await SaveTheTask();

                // Task must be non-null here. Detaching after the save stops later edits from
                // triggering relationship reloads.
                Task.PropertyChanged -= TaskPropertyChanged;

                FormsToolkit.MessagingService.Current.SendMessage("Task_list_changed");
                await NavigateOnTaskSaveAsync();

                // Runs after navigation, so the page has already moved on while this call is still
                // running.
                await StoreManager.PushAsync();
            }
        }

        protected virtual async System.Threading.Tasks.Task SaveTheTask()
        {
            IsBusy = true;
            try
            {
                if (task != null)
                    await TaskStore.UpdateAsync(task);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async System.Threading.Tasks.Task DismissPage()
        {
            await NavigationService.TryPopAsync(Navigation, true);
        }

        protected virtual System.Threading.Tasks.Task NavigateOnTaskSaveAsync()
        {
            // By default nothing navigates after a save.
            return System.Threading.Tasks.Task.FromResult(0);
        }

        protected virtual bool ShouldSaveTask()
        {
            return true;
        }

        public ICommand ShowTaskVendorListCommand
        {
            get { return showTaskVendorListCommand ?? (showTaskVendorListCommand = new Command(async () => await ShowTaskVendorListAsync())); }
        }

        async System.Threading.Tasks.Task ShowTaskVendorListAsync()
        {
            // Does nothing when no task is set.
            if (task != null)
            {
                var vm = new Pages.Tasks.TaskVendorListPage { Task = task };
                await NavigationService.PushAsync(Navigation, vm, true);
            }
        }

        ICommand InitializeRelationshipsCommand => initializeRelationshipsCommand ??
            (initializeRelationshipsCommand = new Command(async () => await InitializeRelationshipsAsync()));

        protected virtual async System.Threading.Tasks.Task InitializeRelationshipsAsync()
        {
            Vendor = await Task.GetVendorAsync();
            // Only missing names are looked up; values that are already set are kept.
            if (task.CategoryName == null)
            {   
                task.CategoryName = await task.GetCategoryNameAsync();
            }

            if (task.VendorTypeName == null)
            {
                task.VendorTypeName = await task.GetVendorTypeNameAsync();
            }

            if (Vendor != null)
            {
                // Copies the task's vendor type name onto the loaded vendor.
                Vendor.VendorTypeName = task.VendorTypeName;
            }
        }

        protected async void TaskPropertyChanged(object sender, EventArgs e)
        {
            var property = (e as PropertyChangedEventArgs)?.PropertyName;
            // Only a VendorId change reloads the vendor and names; other property changes are
            // ignored.
            if (property == nameof(Model.Task.VendorId))
            {
                await InitializeRelationshipsAsync();
            }
        }

        protected string IdeasAndAdvicePageName()
        {
            //converts "Bring Doc's to Court" to "bringdocstocourt" 
            // ToLower uses the current culture.
            return new string(Task.Name.Where(char.IsLetterOrDigit).ToArray()).ToLower();
        }
    }
}

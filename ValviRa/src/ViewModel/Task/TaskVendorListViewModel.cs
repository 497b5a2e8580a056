/*
 * Lets the user pick a vendor for a task from a sorted list that ends with a "No Vendor /
 * Uncategorized" entry. LoadPageAsync fills Vendors from the vendor store, looks up missing names,
 * sorts the vendors into VendorsSorted and marks the entry that matches the task's VendorId.
 * Selecting a vendor copies its id, type and category onto the task, and for payments its display
 * name as well. IsSelectedInList on each vendor carries the highlight. Done saves and syncs
 * existing payments before popping, and Cancel pops the modal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using Newtonsoft.Json;
using Xamarin.Forms;
using ValviRa.DataStore;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;

namespace ValviRa.ViewModel.Tasks
{
    using Task = System.Threading.Tasks.Task;

    public class TaskVendorListViewModel : TaskViewModelBase
    {
        /// <summary>
        /// Placeholder entry that stands for a task without a vendor; it is appended after sorting
        /// so it sits at the end of the list.
        /// </summary>
        private readonly Model.Vendor noneSelectedVendor;
        
        private Model.Vendor selectedVendor;
        public Model.Vendor SelectedVendor
        {
            get
            {
                // When the task or its VendorId is null, the getter itself makes the placeholder
                // the selection and flags it, so reading this property can change
                // IsSelectedInList.
                if (task?.VendorId == null)
                {
                    selectedVendor = noneSelectedVendor;
                    selectedVendor.IsSelectedInList = true;
                    
                    return noneSelectedVendor;
                }

                return selectedVendor;
            }
            set
            {
                // Moves the highlight by unflagging the previous vendor before the swap and
                // flagging the new one after it.
                if (selectedVendor != null)
                {
                    selectedVendor.IsSelectedInList = false;    
                }
                
                SetProperty(ref selectedVendor, value);

                if (value != null)
                {
                    value.IsSelectedInList = true;    
                }
            }
        }
        
        public ObservableRangeCollection<Model.Vendor> Vendors { get; } = new ObservableRangeCollection<Model.Vendor>();
        public ObservableRangeCollection<Model.Vendor> VendorsSorted { get; } = new ObservableRangeCollection<Model.Vendor>();

        public TaskVendorListViewModel(INavigation navigation) : base(navigation)
        {
            noneSelectedVendor = new Model.Vendor
            {
                VendorTypeName = "No Vendor / Uncategorized"
            };
        }

        void SelectVendor(Model.Vendor vendor)
        {
            // The type and category names are copied along with the id, so the task carries them
            // without another lookup.
            task.VendorId = vendor.Id;
            task.VendorTypeName = vendor.VendorTypeName;
            task.CategoryName = vendor.CategoryName;

            SelectedVendor = vendor;
            
            // For Payment tasks, copy the vendor name to the task
            if (task is Model.Payment)
            {
                task.Name = vendor.DisplayName();
            }
        }

        void SortVendors()
        {
            VendorsSorted.ReplaceRange(Vendors.SortByTypeAndName());
        }

        ICommand doneButtonCommand;
        public ICommand DoneButtonCommand => doneButtonCommand ?? (doneButtonCommand = new Command(async () => await DoneButtonCommandAsync()));
        
        async Task DoneButtonCommandAsync()
        {
            // Only an existing payment is written back here. The store update, the list-changed
            // message and the push run in that order before the page is popped; any other task
            // keeps only its in-memory edits.
            if (task is Model.Payment payment && !IsNewPayment)
            {
                await StoreManager.PaymentStore.UpdateAsync(payment);
                
                // Notify the payment list page that a payment was saved
                MessagingService.Current.SendMessage("Payment_list_changed");
                
                // Sync with Azure
                await StoreManager.PushAsync();
            }
            
            await NavigationService.TryPopAsync(Navigation, true);
        }

        ICommand selectVendorCommand;
        public ICommand SelectVendorCommand =>
            selectVendorCommand ?? (selectVendorCommand = new Command<Model.Vendor>(SelectVendor));

        public bool IsNewPayment { get; set; } = false;

        public override async Task LoadPageAsync(bool sync = false)
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                Vendors.ReplaceRange(await StoreManager.VendorStore.GetItemsAsync(sync));

                foreach (Model.Vendor vendor in Vendors)
                {
                    // Flags are cleared on every vendor so that none starts highlighted before the
                    // selection below is applied.
                    vendor.IsSelectedInList = false;
                    
                    if (vendor.CategoryName == null)
                    {
                        vendor.CategoryName = await vendor.GetCategoryNameAsync();
                    }
                    
                    if (vendor.VendorTypeName == null)
                    {
                        vendor.VendorTypeName = await vendor.GetVendorTypeNameAsync();    
                    }
                }
                
                SortVendors();
                
                // The placeholder is added after sorting, which keeps it last instead of having it
                // sorted among the real vendors.
                VendorsSorted.Add(noneSelectedVendor);
                
                // Get selected vendor
                IEnumerable<Model.Vendor> vendorQuery = VendorsSorted.Where(x => x.Id.Equals(task.VendorId));
                // When no vendor matches the task's VendorId, DefaultIfEmpty falls back to the
                // placeholder.
                SelectedVendor = vendorQuery.DefaultIfEmpty(noneSelectedVendor).First();
                
                // Run after sort is finished otherwise will appear in wrong spot or have wrong type
                selectedVendor.IsSelectedInList = true;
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

        public ICommand CancelCommand
        {
            get
            {
                // A new Command is built on each read of this property rather than being cached.
                return new Command(async () => await CancelAsync());
            }
        }

        async Task CancelAsync()
        {
            // The busy check stops repeated taps from popping the modal more than once.
            if  (IsBusy)
            {
                return;
            }
            IsBusy = true;

            await NavigationService.TryPopModalAsync(Navigation, true);
        }
    }
}

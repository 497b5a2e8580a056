/*
 * Derives display text, due-state checks and grouped lists for task records, and toggles whether a
 * task is completed. A completion change is saved through the store manager from
 * DependencyService. After a successful save it may broadcast a list-changed message and show a
 * follow-up popup, then it pushes. Category and vendor-type names are found by loading the linked
 * vendor, and the results are kept in two static dictionaries that every caller shares for the
 * life of the process. The grouping methods turn task lists into TaskGrouping sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using MvvmHelpers;
using Rg.Plugins.Popup.Extensions;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Pages;
using ValviRa.Pages.GuestList;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class TaskExtensions
    {
        public static string TasksByDateGroupHeaderText(this Task task)
        {
            // Past-due is checked first, so every overdue task gets the same header whatever its
            // date. The today check compares against local midnight as a DateTimeOffset instant,
            // so it matches only a due date stored at exactly that moment.
            if (task.IsPastDue())
                return "Complete as soon as possible";
            if (task.DueDate == DateTimeOffset.Now.Date)
                return "Due today";

            return task.GetDisplayDueDate();
        }

        public static string GetDisplayDueDate(this Task task)
        {
            // The "D" format is the current culture's long date pattern. This gives null for a
            // null task or a task with no due date.
            return task?.DueDate?.ToString("D");
        }
        
        public static string GetDisplayCompletedDate(this Task task)
        {
            return task?.DateCompleted?.ToString("D");
        }

        public static bool IsPastDue(this Task task)
        {
            // A null due date makes the lifted comparison false, so tasks with no date are never
            // past due.
            return task != null && !task.Completed && task.DueDate < DateTimeOffset.Now.Date;
        }

        public static async System.Threading.Tasks.Task ChangeCompletedStateAsync(this Task task, bool notifyViews, INavigation navigation)
        {
            if (task == null)
                return;

            var storeManager = DependencyService.Get<IStoreManager>();
            // The toggle and the completion date are set on the object before saving. If there is
            // no store manager or the update returns false, nothing further runs.
            task.Completed = !task.Completed;
            if (task.Completed)
                task.DateCompleted = DateTime.Now.Date;
            else
                task.DateCompleted = null;

            if (storeManager != null && await storeManager.TaskStore.UpdateAsync(task))
            {
                if (notifyViews)
                    MessagingService.Current.SendMessage("Task_list_changed");

                if (task.Completed && task.VendorId != null && task.IsBookingVendor)
                {
                    var vendor = await DependencyService.Get<IVendorStore>().GetItemAsync(task.VendorId);
                    // IsStubVendor is also true for a vendor the store did not return, so
                    // BookedVendorPopupPage shows in that case as well.
                    if (vendor.IsStubVendor())
                    {
                        var confirmPage = new BookedVendorPopupPage
                        {
                            Vendor = vendor
                        };

                        await navigation.PushPopupAsync(confirmPage);
                    }
                }
                else if (task.Completed 
                    && string.Equals(task.Name, "Start guest list"))
                {
                    // The name must match exactly, including case. This branch runs only when the
                    // booking-vendor condition above is false.
                    var confirmPage = new GuestListPromptPopupPage();
                    await navigation.PushPopupAsync(confirmPage);
                }

                await storeManager.PushAsync();
            }
        }
        
        /// <summary>
        /// Cache used by GetCategoryNameAsync, mapping a vendor id to a category name. Nothing here
        /// clears it, so a vendor's later category change is not seen once its name is cached.
        /// </summary>
        static readonly Dictionary<string, string> CategoryNamesByVendorId = new Dictionary<string, string>();
        public static async Task<Vendor> GetVendorAsync(this Task task)
        {
            Vendor vendor = null;
            if (task?.VendorId != null)
            {
                // Cast to the concrete VendorStore. Any other registered implementation makes this
                // return null, as if the task had no vendor.
                var vendorStore = DependencyService.Get<IVendorStore>() as VendorStore;
                if (vendorStore != null)
                    vendor = await vendorStore.GetItemAsync(task.VendorId);
            }

            return vendor;
        }

        /// <summary>
        /// Cache used by GetVendorTypeNameAsync, mapping a vendor id to a vendor type name.
        /// </summary>
        static readonly Dictionary<string, string> VendorTypeNamesByVendorId = new Dictionary<string, string>();
        public static async Task<string> GetCategoryNameAsync(this Task task)
        {
            string categoryName = null;
            if (task?.VendorId != null)
                CategoryNamesByVendorId.TryGetValue(task.VendorId, out categoryName);

            // These two task names map to fixed categories and override any cached value.
            if (task?.NameEnglish != null && task.NameEnglish.Equals("Announce engagement"))
                categoryName = "Engagement";
            else if (task?.NameEnglish != null && task.NameEnglish.Equals("Determine budget"))
                categoryName = "Budget";
            else if (categoryName == null)
            {
                var vendor = await task.GetVendorAsync();
                if (vendor != null)
                {
                    var category = await vendor.GetCategoryNameAsync();
                    // Uncategorized is neither returned nor cached. For example, a vendor whose
                    // category is Uncategorized gives Misc and repeats the lookups on every call,
                    // while a vendor with a real category is cached after its first lookup.
                    if (category != null && !category.Equals("Uncategorized"))
                    {
                        categoryName = category;
                        if (task != null)
                            CategoryNamesByVendorId[task.VendorId] = category;
                    }
                }
            }

            return categoryName ?? "Misc";
        }

        public static async Task<string> GetVendorTypeNameAsync(this Task task)
        {
            string vendorTypeName = null;
            if (task?.VendorId != null)
            {
                VendorTypeNamesByVendorId.TryGetValue(task.VendorId, out vendorTypeName);
                if (vendorTypeName == null)
                {
                    var vendor = await task.GetVendorAsync();
                    if (vendor != null)
                    {
                        var vtn = await vendor.GetVendorTypeNameAsync();
                        vendorTypeName = vtn;
                        // The vendor method replaces a missing type with Uncategorized, so vtn is
                        // not null here and that fallback name is cached too.
                        if (vtn != null)
                            VendorTypeNamesByVendorId[task.VendorId] = vtn;
                    }
                }
            }

            return vendorTypeName ?? "Uncategorized";
        }

        public static IEnumerable<Grouping<string, Task>> FilterAndGroupByDate(this IList<Task> tasks)
        {
            // The query is deferred, so headers are recomputed against the current date on each
            // enumeration. GroupBy keeps the order in which keys first appear. Tasks with no due
            // date sort first under a null key, then comes the overdue section, then one section
            // per date.
            var taskDateGroups = tasks.Where(task => !task.Completed)
                .OrderBy(task => task.DueDate).ThenBy(task => task.Name)
                .GroupBy(task => task.TasksByDateGroupHeaderText())
                .Select(taskGroup => new TaskGrouping(taskGroup.Key, taskGroup));

            return taskDateGroups;
        }

        public static IEnumerable<Grouping<string, Task>> FilterAndGroupByType(this IList<Task> tasks)
        {
            // This runs at once and sets the flag on completed tasks too, even though the query
            // below is deferred.
            tasks.ToList().ForEach(t => t.IsByType = true);
            // Groups by each task's VendorTypeName property as it is already set, so sections come
            // out in alphabetical type order.
            var taskTypeGroups = tasks.Where(task => !task.Completed)
                .OrderBy(task => task.VendorTypeName).ThenBy(task => task.DueDate).ThenBy(task => task.Name)
                .GroupBy(task => task.VendorTypeName)
                .Select(taskGroup => new TaskGrouping(taskGroup.Key, taskGroup));

            return taskTypeGroups;
        }

        
        public static IEnumerable<Grouping<string, Task>> FilterCompleted(this IList<Task> tasks)
        {
            // The list is built at once: one newest-first section, or an empty list. Tasks with no
            // completion date sort last.
            var completedGroups = tasks.Where(task => task.Completed)
                .OrderByDescending(task => task.DateCompleted)
                .GroupBy(task => "Completed tasks")
                .Select(taskGroup => new TaskGrouping(taskGroup.Key, taskGroup))
                .ToList();

            return completedGroups;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;
using Task = ValviRa.Model.Task;
using System.Threading.Tasks;

[assembly: Dependency(typeof(TaskStore))]
namespace ValviRa.DataStore.Azure
{
    /// <summary>
    /// In this file Task is the model type. Task&lt;T&gt; still means the awaitable from
    /// System.Threading.Tasks, because the alias is not generic.
    /// </summary>
    public class TaskStore : BaseStore<Task>, ITaskStore
    {
        protected override string Identifier => "Task";

        public async Task<List<Task>> GetTasksForVendorAsync(Vendor vendor)
        {
            return await Table.Where(x => x.VendorId == vendor.Id).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Counts by loading every matching row and counting them in memory.
        /// </summary>
        public async Task<int> GetCompleteTaskCountAsync()
        {
            var tasks = await Table.Where(x => x.Completed).ToListAsync().ConfigureAwait(false);

            return tasks.Count;
        }

        public async Task<int> GetIncompleteTaskCountAsync()
        {
            var tasks = await Table.Where(x => !x.Completed).ToListAsync().ConfigureAwait(false);

            return tasks.Count;
        }

        /// <summary>
        /// Earliest-due open task, or null if none. With inFuture, overdue tasks are skipped.
        /// </summary>
        public async Task<Task> GetNextTaskAsync(bool inFuture = false)
        {
            // The query is built step by step and nothing runs until ToListAsync.
            var tasks = Table.Where(x => !x.Completed);

            if (inFuture)
            {
                // Due dates must be strictly later than now, so a task due this very moment counts
                // as overdue and is skipped.
                tasks = tasks.Where(x => x.DueDate > System.DateTimeOffset.Now);
            }
            // Ordering before Take(1) makes the single row returned the earliest due one.
            tasks = tasks.OrderBy(x => x.DueDate).Take(1);

            var items = await tasks.ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }

        /// <summary>
        /// Most recently completed task by DateCompleted, or null if none is completed.
        /// </summary>
        public async Task<Task> GetLastTaskAsync()
        {
            var tasks = Table
                .Where(x => x.Completed)
                .OrderByDescending(x => x.DateCompleted)
                .Take(1);

            var items = await tasks.ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }

        /// <summary>
        /// Open tasks that book a vendor.
        /// </summary>
        public async Task<List<Task>> GetVendorBookingTasksAsync()
        {
            return await Table.Where(x => x.IsBookingVendor && !x.Completed).ToListAsync().ConfigureAwait(false);
        }
    }
}

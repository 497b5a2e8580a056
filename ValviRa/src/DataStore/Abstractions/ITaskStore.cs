using System.Collections.Generic;
using System.Threading.Tasks; 
using Task = ValviRa.Model.Task;

namespace ValviRa.DataStore.Abstractions
{
	/// <summary>
	/// The Task type below is the model task, aliased over System.Threading.Tasks.Task, so
	/// Task&lt;Task&gt; is an async call returning a model task.
	/// </summary>
	public interface ITaskStore : IBaseStore<Task>
	{
        Task<List<Task>> GetTasksForVendorAsync(Model.Vendor vendor);
        Task<int> GetCompleteTaskCountAsync();
        Task<int> GetIncompleteTaskCountAsync();
        /// <summary>
        /// inFuture is false unless given, and default values bind to the interface's declaration.
        /// </summary>
        Task<Task> GetNextTaskAsync(bool inFuture = false);
        Task<Task> GetLastTaskAsync();
        /// <summary>
        /// Gets a list of external tasks for vendors who doesn't have an associated external order (so, external tasks to book a vendor).
        /// </summary>
        /// <returns></returns>
        Task<List<Task>> GetVendorBookingTasksAsync();
	}
}

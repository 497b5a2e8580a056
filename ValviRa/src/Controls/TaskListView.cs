/*
 * List view that keeps a separate cell for each item (RetainElement) and relays task status
 * changes: calling OnTaskStatusChanged raises TaskStatusChanged, with the task carried in
 * TaskStatusChangedEventArgs.
 */
namespace ValviRa.Controls
{
    using ValviRa.Model;

    using Xamarin.Forms;

    public class TaskListView : ListView
    {
        public TaskListView()
            : base(ListViewCachingStrategy.RetainElement)
        {
        }

        public event System.EventHandler<TaskStatusChangedEventArgs> TaskStatusChanged;

        public void OnTaskStatusChanged(Model.Task task)
        {
            // Does nothing when no handler is subscribed.
            TaskStatusChanged?.Invoke(this, new TaskStatusChangedEventArgs(task));
        }
    }

    public class TaskStatusChangedEventArgs : System.EventArgs
    {
        public TaskStatusChangedEventArgs(Model.Task task)
        {
            Task = task;
        }

        public Model.Task Task { get; }
    }
}

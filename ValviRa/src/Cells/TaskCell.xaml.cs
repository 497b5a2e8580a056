/*
 * Code-behind for a task row that toggles its bound task's completed state and then notifies the
 * enclosing task list.
 */
using System;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    //The xaml for this control is at: Cells\TaskCell.xaml
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskCellView : ContentView
    {
        public TaskCellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes the text bindings from both labels, so they no longer follow the binding
        /// context.
        /// </summary>
        public virtual void ClearBindings()
        {
            TaskNameLabel.RemoveBinding(Label.TextProperty);
            TaskDateLabel.RemoveBinding(Label.TextProperty);
        }

        async void ChangeTaskCompletedStatus(object sender, EventArgs e)
        {
            var task = this.BindingContext as Task;
            await task.ChangeCompletedStateAsync(false, this.Navigation);
            // The list is found two parents up, through a TaskCell, and is notified only if both
            // parents have those types.
            var cell = (this.Parent as TaskCell)?.Parent as Controls.TaskListView;
            cell?.OnTaskStatusChanged(task);
        }
    }
}

/*
 * List cell whose view is a new TaskCellView for each cell instance.
 */
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public class TaskCell : ViewCell
    {
        public TaskCell()
        {
            View = new TaskCellView();
        }
    }
}

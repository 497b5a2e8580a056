/*
 * List cell whose view is a new ActivityCellView for each cell.
 */
namespace ValviRa.Cells
{
	using Xamarin.Forms;

	public class ActivityCell : ViewCell
	{
		public ActivityCell ()
		{
			View = new ActivityCellView ();
		}
	}
}

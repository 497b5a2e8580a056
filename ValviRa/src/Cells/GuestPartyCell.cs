/*
 * Gives a list cell a GuestPartyCellView as its content.
 */
using Xamarin.Forms;
using ValviRa.Model;

namespace ValviRa.Cells
{
	public class GuestPartyCell : ViewCell
	{
		public GuestPartyCell()
		{
			View = new GuestPartyCellView();
		}
	}
}

/*
 * Xamarin.Forms list cell whose controls are defined in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
	public partial class IncomingHtmlChatViewCell : ViewCell
	{
		public IncomingHtmlChatViewCell ()
		{
			// Builds the XAML controls; named elements are unset before this runs.
			InitializeComponent ();
		}
	}
}

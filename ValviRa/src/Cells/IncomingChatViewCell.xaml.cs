/*
 * Xamarin.Forms list cell whose views come entirely from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ValviRa.Cells
{
	public partial class IncomingChatViewCell : ViewCell
	{
		public IncomingChatViewCell()
		{
			// Builds the XAML-declared views; named elements are null until this runs.
			InitializeComponent();
		}
	}
}

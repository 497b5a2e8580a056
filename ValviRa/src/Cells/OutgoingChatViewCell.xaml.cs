/*
 * Code-behind for a Xamarin.Forms cell whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public partial class OutgoingChatViewCell : ViewCell
    {
        public OutgoingChatViewCell()
        {
            // Builds the cell's views from the XAML markup.
            InitializeComponent();
        }
    }
}

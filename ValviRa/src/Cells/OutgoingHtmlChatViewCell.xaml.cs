/*
 * A list cell whose entire layout is built by InitializeComponent at construction.
 */
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public partial class OutgoingHtmlChatViewCell : ViewCell
    {
        public OutgoingHtmlChatViewCell()
        {
            InitializeComponent();
        }
    }
}

/*
 * A TaskCell whose displayed content is a fresh PaymentCellView, created per cell instance.
 */
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public class PaymentCell : TaskCell
    {
        public PaymentCell()
        {
			View = new PaymentCellView();
        }
    }
}

/*
 * A Xamarin.Forms ViewCell whose content is a new PaymentGroupHeaderView created for each cell
 * instance.
 */
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public class PaymentGroupHeader : ViewCell
    {
        public PaymentGroupHeader()
        {
            View = new PaymentGroupHeaderView();
        }
    }
}

/*
 * A Xamarin.Forms view with no behavior beyond its XAML layout.
 */
using Xamarin.Forms;
using ValviRa.Model;
using ValviRa.Services;

namespace ValviRa.Cells
{
    public partial class PaymentGroupHeaderView : ContentView
    {
        public PaymentGroupHeaderView ()
        {
            // Builds the XAML-declared elements, which are null until this runs.
            InitializeComponent ();
        }
    }
}

/*
 * Code-behind for a XAML view whose constructor only loads the view's markup-declared content.
 */
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;

namespace ValviRa.Cells
{
    public partial class BusinessCellView : ContentView
    {
        public BusinessCellView()
        {
            InitializeComponent ();
        }
    }
}

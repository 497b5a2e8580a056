/*
 * Code-behind for a XAML view that only builds its markup-defined layout.
 */
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;

namespace ValviRa.Cells
{
	public partial class BusinessPremierCellView : ContentView
	{
		public BusinessPremierCellView()
		{
			// Builds the XAML elements; named elements are unset before this runs.
			InitializeComponent();
		}
	}
}

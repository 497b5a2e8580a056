/*
 * Code-behind for a XAML content view whose markup is compiled at build time, as the
 * XamlCompilation attribute requests.
 */
using ValviRa.Model;

using SettingsHelper = Plugin.Settings.CrossSettings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoleSelectCellView : ContentView
    {
        public RoleSelectCellView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Builds the planning team page from its XAML, binds a new view model given this page's
 * Navigation, and sets a refresh message key.
 */
using Xamarin.Forms;
using ValviRa.Cells;
using ValviRa.Controls;
using Xamarin.Forms.Xaml;
using ValviRa.ViewModel;
using ImageCircle.Forms.Plugin.Abstractions;

namespace ValviRa.Pages
{
    public partial class PlanningTeamPage : WHModelPage
    {
        public PlanningTeamPage()
        {
            pageName = "Planning Team";
            InitializeComponent();
      
            // Assigned after InitializeComponent, so the bindings declared in the XAML resolve
            // against this view model.
            BindingContext = new PlanningTeamViewModel(Navigation);
            RefreshPageMessageKey = "WeddingPerson_list_changed";
        }
    }
}

/*
 * Xamarin.Forms page for editing a guest group: the constructor names the page, builds the XAML
 * controls and binds a view model given this page's navigation, then each appearance waits half a
 * second before focusing the first entry.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.ViewModel.GuestList;
using ValviRa.Controls;
using System.Threading.Tasks;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestGroupEditPage : GuestGroupPageBase
    {
        //////////////////////////////////////////////////////////////////
        // constructor
        public GuestGroupEditPage()
        {
            this.pageName = "Guest Group Edit";

            InitializeComponent();
            // The view model gets this page's Navigation so it can push or pop pages itself.
            this.BindingContext = new GuestGroupEditViewModel(this.Navigation);
        }
        //////////////////////////////////////////////////////////////////
        // on appearing
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Waits 500 ms so the focus call runs after the page has had time to be shown.
            await Task.Delay(500);

            this.FirstEntry.Focus();
        }
        //////////////////////////////////////////////////////////////////
    }
}

/*
 * Shows ideas and advice through a view model given this page's navigation, and covers the web
 * content with a loading overlay from the start of each navigation until it ends.
 */
using Xamarin.Forms;
using ValviRa.Pages.Tasks;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
    public partial class IdeasAndAdvicePage : TaskPageBase
    {
        public IdeasAndAdvicePage()
        {
            pageName = "Ideas and Advice";
            InitializeComponent();

            BindingContext = new IdeasAndAdviceViewModel(Navigation);
        }

        private void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            LoadingBoxView.IsVisible = true;
            LoadingStackLayout.IsVisible = true;
        }

        private void WebOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            // Hides the overlay whatever the navigation's result, so a failed load also clears it.
            LoadingBoxView.IsVisible = false;
            LoadingStackLayout.IsVisible = false;
        }
    }
}

/*
 * Sets up a page that binds to an AcknowledgementsViewModel holding the page's Navigation, and
 * shows a loading overlay while a web view navigates.
 */
using Xamarin.Forms;
using ValviRa.ViewModel;
using ValviRa.Controls;

namespace ValviRa.Pages
{
    public partial class AcknowledgementsPage : WHModelPage
    {
        public AcknowledgementsPage()
        {
            pageName = "Acknowledgements";

            InitializeComponent();
            BindingContext = new AcknowledgementsViewModel(Navigation);
        }

        void WebOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Both overlay elements are shown together and hidden together in WebOnEndNavigating.
            LoadingBoxView.IsVisible = true;
            LoadingStackLayout.IsVisible = true;
        }

        void WebOnEndNavigating(object sender, WebNavigatedEventArgs e)
        {
            LoadingBoxView.IsVisible = false;
            LoadingStackLayout.IsVisible = false;
        }
    }
}

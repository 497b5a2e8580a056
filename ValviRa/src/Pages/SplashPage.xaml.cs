using Xamarin.Forms;

namespace ValviRa.Pages
{
    /// <summary>
    /// The first page App shows; OnStart replaces it with the wedding tabs or the logged-out page.
    /// </summary>
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
        }
    }
}

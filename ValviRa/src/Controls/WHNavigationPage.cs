/*
 * Navigation page that takes its bar colors from the app's "Primary" and "NavigationText"
 * resources and copies its root page's title and icon.
 */
namespace ValviRa.Controls
{
    using Xamarin.Forms;

    public class WHNavigationPage : NavigationPage
    {
        public WHNavigationPage(Page root)
            : base(root)
        {
            Init();

            Title = root.Title;
            IconImageSource = root.IconImageSource;
        }

        private void Init()
        {
            // Both resources must exist as Color values, or these casts throw.
            BarBackgroundColor = (Color)Application.Current.Resources["Primary"];
            BarTextColor = (Color)Application.Current.Resources["NavigationText"];
        }
    }
}

using ValviRa.Behaviors;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyListPage : GuestEventPageBase
    {
        // Group header row: shows the party of a GuestPartyKeyedGrouping.
        private ViewCell CreateGroupHeaderCell()
        {
            var headerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                StyleId = "SessionItem",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0)
            };
            headerLabel.SetBinding(Label.TextProperty, "Key");
            // Dynamic resource lets a theme swap restyle existing headers; it is set after the
            // explicit properties, which still override the style's values for this label.
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");

            var headerContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10),
                Spacing = 0,
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("ViewBackground")
            };
            // Hides the whole header block when the group has no key, so ungrouped guests get no
            // empty tinted bar.
            headerContent.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Key", converter: (IValueConverter)FindResource("HasValueBooleanConverter")));
            headerContent.Children.Add(headerLabel);

            var container = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0,
                BackgroundColor = (Color)FindResource("ViewBackground")
            };
            container.Children.Add(headerContent);

            return new ViewCell { View = container };
        }

        // Item row: shows the display name of a guest party.
        private ViewCell CreateGuestPartyCell()
        {
            var nameLabel = new Label
            {
                StyleId = "SessionItem",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            nameLabel.SetBinding(Label.TextProperty, "DisplayName");
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");

            var container = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15),
                BackgroundColor = Color.White
            };
            container.Children.Add(nameLabel);

            return new ViewCell { View = container };
        }

        /// <summary>
        /// Looks up a resource as it is now; unlike SetDynamicResource, later changes to the value
        /// are not picked up.
        /// </summary>
        private object FindResource(string key)
        {
            // The page's own dictionary wins; a key found in neither place makes the application
            // indexer throw KeyNotFoundException, so each key used here must exist at one level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}

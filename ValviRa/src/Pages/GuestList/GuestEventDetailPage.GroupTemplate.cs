/*
 * Builds the row template for a guest-group list: a horizontal row with the group's name
 * stretching to fill the width and its event count right-aligned beside it, both styled through
 * the shared "WHDetailTextStyle" resource.
 */
using FormsToolkit;
using ValviRa.Model;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestEventDetailPage : GuestEventPageBase
    {
        private static DataTemplate CreateGuestGroupTemplate()
        {
            // The factory lambda runs for each templated item, so every row gets its own labels
            // whose bindings resolve against that row's GuestGroup binding context.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Spacing = 0
                };

                // FillAndExpand lets the name take the leftover row width, pushing the count label
                // to the right edge.
                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumWidthRequest = 100
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(GuestGroup.Name));
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
                // A locally set Margin takes precedence over any Margin the dynamic style
                // supplies, so the name stays flush with the row.
                nameLabel.Margin = new Thickness(0);
                layout.Children.Add(nameLabel);

                var countLabel = new Label
                {
                    MinimumWidthRequest = 20
                };
                countLabel.SetBinding(Label.TextProperty, nameof(GuestGroup.CountForEvent));
                countLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
                countLabel.HorizontalTextAlignment = TextAlignment.End;
                // The 8-unit left margin keeps the count from touching the name when the name
                // fills its space.
                countLabel.Margin = new Thickness(8, 0, 0, 0);
                layout.Children.Add(countLabel);

                return layout;
            });
        }
    }
}

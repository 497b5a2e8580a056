/*
 * Builds one row cell of the guest party list in code: a white, padded horizontal layout that
 * wraps a single styled label.
 */
using ValviRa.Behaviors;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyListPage : GuestEventPageBase
    {
        // Item row: shows the display name of a guest party.
        private ViewCell CreateGuestPartyCell()
        {
            var nameLabel = new Label
            {
                StyleId = "SessionItem",
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0)
            };
            // The path is resolved against each row's binding context, so every row shows its own
            // item's value.
            nameLabel.SetBinding(Label.TextProperty, "DisplayName");
            // Values set directly on the label above take precedence over any matching setters in
            // this looked-up style.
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
    }
}

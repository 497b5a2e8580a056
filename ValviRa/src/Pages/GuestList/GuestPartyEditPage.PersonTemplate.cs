/*
 * Builds the per-row template for a list of guest people: each row stacks the person's full name,
 * an RSVP status picker, a meal choice picker and a divider. Option lists come from the page's
 * BindingContext, while the name and selections bind to the row's own item.
 */
using ValviRa.Model;
using ValviRa.Controls;
using Xamarin.Forms;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyEditPage : GuestPartyPageBase
    {
        private DataTemplate CreateGuestPersonItemTemplate()
        {
            // The factory runs for each row created, so every row gets its own controls.
            return new DataTemplate(() =>
            {
                var item = new StackLayout
                {
                    StyleId = "Item",
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 0
                };

                var nameLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(16, 13)
                };

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(GuestPerson.FullName));
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
                nameLayout.Children.Add(nameLabel);
                item.Children.Add(nameLayout);

                var statusPicker = new Picker();
                // Setting source to the page makes this path resolve against the page's
                // BindingContext instead of the row's item, so all rows share one status list.
                statusPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("BindingContext.RsvpStatuses", source: this));
                statusPicker.Title = "RSVP Status";
                // This path is relative to the row's item, so that item must expose
                // CurrentGuestPartyPerson.
                statusPicker.SetBinding(Picker.SelectedItemProperty, "CurrentGuestPartyPerson.Status");
                statusPicker.Margin = new Thickness(15, 0);
                item.Children.Add(statusPicker);

                var mealPicker = new Picker();
                mealPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("BindingContext.FoodOptions", source: this));
                mealPicker.Title = "Meal choice";
                mealPicker.SetBinding(Picker.SelectedItemProperty, "CurrentGuestPartyPerson.FoodOption");
                mealPicker.Margin = new Thickness(15, 0);
                // The meal picker is hidden whenever IsFoodOptionAvailable is false.
                mealPicker.SetBinding(VisualElement.IsVisibleProperty, "CurrentGuestPartyPerson.IsFoodOptionAvailable");
                item.Children.Add(mealPicker);

                item.Children.Add(new SectionDivider());

                return item;
            });
        }
    }
}

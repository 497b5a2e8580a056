/*
 * Builds in code the template for one person row on the guest party names page. Each row has a
 * delete button, a title picker, first and last name entries, and switches for an unknown name and
 * for a child guest. Bindings without a Source resolve against the person item the template is
 * applied to. Bindings with Source = this go through the page's BindingContext to reach the delete
 * command, the title list and the busy flag. The "ViewBackground" and "WHEntryStyle" resources are
 * looked up by key and cast, so they must exist in the application resources when a row is
 * created.
 */
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyNamesEditPage : GuestPartyPageBase
    {
        protected DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each row it creates, so every row gets its own controls;
            // only the captured page reference is shared between rows.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = 0, Margin = 0, Spacing = 0
                };

                // A 5-unit strip in the page background color keeps consecutive person rows
                // visually apart, ahead of the section divider line.
                var divider = new StackLayout { HeightRequest = 5, Orientation = StackOrientation.Horizontal, Margin = 0, Padding = 0, BackgroundColor = (Color)Application.Current.Resources["ViewBackground"] };

                stack.Children.Add(divider);
                stack.Children.Add(new Controls.SectionDivider());

                var nameStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = 0,
                    Spacing = 0,
                    Margin = 0,
                    BackgroundColor = Color.White
                };

                var image = new Button
                {
                    WidthRequest = 44,
                    Margin = new Thickness(5, 5, 0, 0),
                    ImageSource = "red_delete_button_guest.png",
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };

                // Path "." passes the whole person item as the command parameter, so the delete
                // command receives the row it should remove.
                image.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // The row's own binding context is the person, not the page view model, so the
                // command is reached through the page's BindingContext.
                image.SetBinding(Button.CommandProperty, new Binding { Source = this, Path = "BindingContext.DeleteAdditionalPersonCommand" });

                (nameStackLayout.Children).Add(image);

                var requiredInfoStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10,10,10,0),
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.White
                };

                requiredInfoStackLayout.Children.Add(new Label
                {
                    Text = "Guest Name", Margin = new Thickness(5, 0, 0, -5), FontSize = 12
                });

                var titleStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                var bindableTitlePicker = new Xamarin.Forms.Picker
                {
                };
                // The choices come from the page view model, while the selected value (bound
                // below) belongs to the person, so all rows share one title list.
                bindableTitlePicker.SetBinding(Picker.ItemsSourceProperty, new Binding { Path="BindingContext.Titles", Source=this});

                // Shown as the picker's prompt while the person has no title selected.
                bindableTitlePicker.SetValue(Xamarin.Forms.Picker.TitleProperty, "Title");
                // SelectedItem binds two-way by default, so picking a title writes it back to the
                // person's Title.
                bindableTitlePicker.SetBinding(Picker.SelectedItemProperty, new Binding{ Path="Title" });
                titleStackLayout.Children.Add(bindableTitlePicker);

                var firstNameEntry = new Entry
                {
                    Margin = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                firstNameEntry.SetBinding(Entry.TextProperty, new Binding { Path = "FirstName"});
                // Both name entries are disabled while the page view model reports it is busy, so
                // names cannot change during a pending operation.
                firstNameEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding { Source = this, Path = "BindingContext.IsNotBusy" });

                firstNameEntry.Style = (Style)Application.Current.Resources["WHEntryStyle"];

                firstNameEntry.SetValue(Entry.PlaceholderProperty, "First name");

                titleStackLayout.Children.Add(firstNameEntry);

                requiredInfoStackLayout.Children.Add(titleStackLayout);

                var lastNameEntry = new Entry
                {
                    Margin = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                lastNameEntry.SetBinding(Entry.TextProperty, new Binding { Path = "LastName"});
                lastNameEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding { Source = this, Path = "BindingContext.IsNotBusy" });

                lastNameEntry.Style = (Style)Application.Current.Resources["WHEntryStyle"];

                lastNameEntry.SetValue(Entry.PlaceholderProperty, "Last name");

                requiredInfoStackLayout.Children.Add(lastNameEntry);

                nameStackLayout.Children.Add(requiredInfoStackLayout);

                // A 2x2 grid: a star-width column holds the labels and an auto-width column fits
                // the switches. Row 0 holds the name-unknown question and row 1 holds the child
                // question.
                var nameUnknownGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 5),
                    Margin = 0
                };

                nameUnknownGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Star
                });

                nameUnknownGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = GridLength.Star
                });

                nameUnknownGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Star
                });

                nameUnknownGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });

                // Children.Add(view, left, top) takes the column first, so (0, 0) places this
                // label in column 0, row 0, and the switch added with (1, 0) sits to its right.
                nameUnknownGrid.Children.Add(new Label { Text = "Name unknown?", FontSize = 12, Margin = 5 }, 0, 0);

                var nameUnknownSwitch = new Xamarin.Forms.Switch { HorizontalOptions = LayoutOptions.End };
                nameUnknownSwitch.SetBinding(Switch.IsToggledProperty, new Binding { Path = "IsNameUnknown" });

                nameUnknownGrid.Children.Add(nameUnknownSwitch, 1, 0);

                nameUnknownGrid.Children.Add(new Label { Text = "Is this guest a child?", FontSize = 12, Margin = 5 }, 0, 1);

                var isAChildSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
                isAChildSwitch.SetBinding(Switch.IsToggledProperty, new Binding { Path = "IsChild" });

                nameUnknownGrid.Children.Add(isAChildSwitch, 1, 1);

                // The switches sit under the last-name entry in the same column, not beside the
                // delete button.
                requiredInfoStackLayout.Children.Add(nameUnknownGrid);

                // The final child order is spacer, divider, name row, then a closing divider.
                stack.Children.Add(nameStackLayout);
                stack.Children.Add(new Controls.SectionDivider());

                return stack;
            });

        }
    }
}

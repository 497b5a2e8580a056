/*
 * Builds the guest event edit page in code: it binds the title, toolbar, form fields, food-option
 * and group lists, and save and delete actions by path, and shows a busy overlay while IsBusy is
 * true.
 */
using ValviRa.Controls;
using ValviRa.Converters;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestEventEditPage : GuestEventPageBase
    {
        GuestEventEditPage guestEventEditPage;

        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("guestEventEditPage", this);
            if (StyleId == null)
            {
                StyleId = "guestEventEditPage";
            }
            guestEventEditPage = this;

            Resources = new ResourceDictionary
            {
                { "StringIsEmptyBooleanConverter", new StringIsEmptyBooleanConverter() }
            };

            this.SetBinding(Page.TitleProperty, "PageTitle");
            this.SetBinding(WHModelPage.NavigationIconProperty, "NavigationIcon");
            this.SetBinding(WHModelPage.LeftNavigationCommandProperty, "CancelCommand");

            var saveToolbarItem = new ToolbarItem();
            saveToolbarItem.SetBinding(MenuItem.TextProperty, "SaveOrNextButtonLabelText");
            saveToolbarItem.SetBinding(MenuItem.CommandProperty, "SaveGuestEventCommand");
            ToolbarItems.Add(saveToolbarItem);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)GetStaticResource("ViewBackground")
            };

            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));

            var content = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            content.Children.Add(new SectionDivider());

            var existingEventSpacer = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetStaticResource("ViewBackground"),
                Padding = new Thickness(0, 5),
                Orientation = StackOrientation.Horizontal
            };
            existingEventSpacer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewGuestEvent", converter: (IValueConverter)GetStaticResource("NegatingBooleanConverter")));
            content.Children.Add(existingEventSpacer);

            var setupHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(16, 13, 0, 3),
                Orientation = StackOrientation.Horizontal
            };
            setupHeader.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            var setupHeaderLabel = new Label
            {
                Text = "Setup Guest List",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            setupHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
            setupHeader.Children.Add(setupHeaderLabel);
            content.Children.Add(setupHeader);

            var detailsSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = new Thickness(0)
            };
            detailsSection.Children.Add(new SectionDivider());

            var nameField = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 10, 10, 0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            nameField.Children.Add(new Label
            {
                Text = "Event Name",
                Margin = new Thickness(5, 0, 0, -5),
                FontSize = 12
            });
            var nameEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "e.g. Ceremony, reception, rehearsal dinner",
                Style = (Style)GetStaticResource("WHEntryStyle")
            };
            nameEntry.SetBinding(Entry.TextProperty, "GuestEvent.Name");
            nameEntry.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            nameField.Children.Add(nameEntry);
            detailsSection.Children.Add(nameField);

            var startField = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 10, 10, 0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            startField.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            startField.Children.Add(new Label
            {
                Text = "Start date and time",
                Margin = new Thickness(5, 0, 0, -5),
                FontSize = 12
            });
            var startPickers = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0
            };
            var startDatePicker = new DatePicker
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Format = "D"
            };
            startDatePicker.SetBinding(DatePicker.DateProperty, "GuestEvent.StartDate");
            startPickers.Children.Add(startDatePicker);
            var startTimePicker = new TimePicker
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                Format = "t"
            };
            startTimePicker.SetBinding(TimePicker.TimeProperty, "GuestEvent.StartTime");
            startPickers.Children.Add(startTimePicker);
            startField.Children.Add(startPickers);
            detailsSection.Children.Add(startField);

            var endField = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 10, 10, 0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            endField.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            endField.Children.Add(new Label
            {
                Text = "End date and time (Optional)",
                Margin = new Thickness(5, 0, 0, -5),
                FontSize = 12
            });
            var endPickers = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0
            };
            var endDatePicker = new DatePicker
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Format = "D"
            };
            endDatePicker.SetBinding(DatePicker.DateProperty, "GuestEvent.EndDate");
            endPickers.Children.Add(endDatePicker);
            var endTimePicker = new TimePicker
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                Format = "t"
            };
            endTimePicker.SetBinding(TimePicker.TimeProperty, "GuestEvent.EndTime");
            endPickers.Children.Add(endTimePicker);
            endField.Children.Add(endPickers);
            detailsSection.Children.Add(endField);

            var venueField = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 10, 10, 0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            venueField.Children.Add(new Label
            {
                Text = "Venue (Optional)",
                Margin = new Thickness(5, 0, 0, -5),
                FontSize = 12
            });
            var venueEntry = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = "",
                Style = (Style)GetStaticResource("WHEntryStyle")
            };
            venueEntry.SetBinding(Entry.TextProperty, "GuestEvent.Location");
            venueEntry.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            venueField.Children.Add(venueEntry);
            detailsSection.Children.Add(venueField);

            var addressField = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 10, 10, 0),
                Margin = new Thickness(0, 0, 0, 5)
            };
            addressField.Children.Add(new Label
            {
                Text = "Address (Optional)",
                Margin = new Thickness(5, 0, 0, 5),
                FontSize = 12
            });
            var addressLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("WHFakeEntryStyle"),
                Margin = new Thickness(5, 0)
            };
            addressLabel.SetBinding(Label.TextProperty, "DisplayAddress");
            addressLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayAddress", converter: (IValueConverter)GetStaticResource("StringHasValueBooleanConverter")));
            var addressTap = new TapGestureRecognizer();
            addressTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAddressEditCommand");
            addressLabel.GestureRecognizers.Add(addressTap);
            addressField.Children.Add(addressLabel);
            var addressPlaceholderLabel = new Label
            {
                Text = "Address",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)GetStaticResource("WHFakeEntryStyle"),
                Margin = new Thickness(5, 0, 0, -2),
                TextColor = Color.FromHex("#AAAAB3")
            };
            addressPlaceholderLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayAddress", converter: (IValueConverter)GetStaticResource("StringIsEmptyBooleanConverter")));
            var addressPlaceholderTap = new TapGestureRecognizer();
            addressPlaceholderTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAddressEditCommand");
            addressPlaceholderLabel.GestureRecognizers.Add(addressPlaceholderTap);
            addressField.Children.Add(addressPlaceholderLabel);
            addressField.Children.Add(new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#555555"),
                Margin = new Thickness(5, 0)
            });
            detailsSection.Children.Add(addressField);
            detailsSection.Children.Add(new SectionDivider());
            content.Children.Add(detailsSection);

            var foodOptionsHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetStaticResource("ViewBackground"),
                Padding = new Thickness(16, 13),
                Orientation = StackOrientation.Horizontal
            };
            foodOptionsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            var foodOptionsHeaderLabel = new Label
            {
                Text = "Food Options",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            foodOptionsHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
            foodOptionsHeader.Children.Add(foodOptionsHeaderLabel);
            content.Children.Add(foodOptionsHeader);

            var foodOptionsSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            foodOptionsSection.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            foodOptionsSection.Children.Add(new SectionDivider());
            var foodOptionsRepeater = new RepeaterView
            {
                Spacing = 0,
                Margin = new Thickness(0)
            };
            foodOptionsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "GuestFoodOptions");
            var foodOptionTemplate = new DataTemplate();
            ((IDataTemplate)foodOptionTemplate).LoadTemplate = new FoodOptionItemTemplate
            {
                parentValues = new object[] { foodOptionTemplate, foodOptionsRepeater, foodOptionsSection, content, scrollView, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            foodOptionsRepeater.SetValue(RepeaterView.ItemTemplateProperty, foodOptionTemplate);
            foodOptionsSection.Children.Add(foodOptionsRepeater);
            var addFoodOption = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var addFoodOptionTap = new TapGestureRecognizer();
            addFoodOptionTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddNewFoodOptionCommand");
            addFoodOption.GestureRecognizers.Add(addFoodOptionTap);
            addFoodOption.Children.Add(new Image
            {
                Source = ImageSource.FromFile("green_plus_button_toolbar.png"),
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(10, 5, 5, 5)
            });
            addFoodOption.Children.Add(new Label
            {
                Text = "Add a food option",
                Style = (Style)GetStaticResource("WHListItemTextStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            });
            foodOptionsSection.Children.Add(addFoodOption);
            foodOptionsSection.Children.Add(new SectionDivider());
            content.Children.Add(foodOptionsSection);

            var groupsHeader = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)GetStaticResource("ViewBackground"),
                Padding = new Thickness(16, 13),
                Orientation = StackOrientation.Horizontal
            };
            groupsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            var groupsHeaderLabel = new Label
            {
                Text = "Groups",
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            groupsHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
            groupsHeader.Children.Add(groupsHeaderLabel);
            content.Children.Add(groupsHeader);

            var groupsSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            groupsSection.SetBinding(VisualElement.IsVisibleProperty, "IsNewGuestEvent");
            groupsSection.Children.Add(new SectionDivider());
            var groupsRepeater = new RepeaterView
            {
                Spacing = 0,
                Margin = new Thickness(0)
            };
            groupsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "GuestGroups");
            var groupTemplate = new DataTemplate();
            ((IDataTemplate)groupTemplate).LoadTemplate = new GuestGroupItemTemplate
            {
                parentValues = new object[] { groupTemplate, groupsRepeater, groupsSection, content, scrollView, rootLayout, this },
                root = this
            }.LoadDataTemplate;
            groupsRepeater.SetValue(RepeaterView.ItemTemplateProperty, groupTemplate);
            groupsSection.Children.Add(groupsRepeater);
            var addGroup = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            var addGroupTap = new TapGestureRecognizer();
            addGroupTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddNewGroupCommand");
            addGroup.GestureRecognizers.Add(addGroupTap);
            addGroup.Children.Add(new Image
            {
                Source = ImageSource.FromFile("green_plus_button_toolbar.png"),
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(10, 5, 5, 5)
            });
            addGroup.Children.Add(new Label
            {
                Text = "Add a group",
                Style = (Style)GetStaticResource("WHListItemTextStyle"),
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            });
            groupsSection.Children.Add(addGroup);
            groupsSection.Children.Add(new SectionDivider());
            content.Children.Add(groupsSection);

            var saveButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20),
                Style = (Style)GetStaticResource("GreenBtnStyle")
            };
            saveButton.SetBinding(Button.TextProperty, "SaveOrNextButtonLabelText");
            saveButton.SetBinding(Button.CommandProperty, "SaveGuestEventCommand");
            saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            content.Children.Add(saveButton);

            var deleteEvent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 30, 0, 40),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0
            };
            deleteEvent.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNewGuestEvent", converter: (IValueConverter)GetStaticResource("NegatingBooleanConverter")));
            var deleteEventTap = new TapGestureRecognizer();
            deleteEventTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteGuestEventCommand");
            deleteEvent.GestureRecognizers.Add(deleteEventTap);
            deleteEvent.Children.Add(new Image
            {
                Source = ImageSource.FromFile("trash_button.png"),
                HeightRequest = 20,
                WidthRequest = 20,
                Margin = new Thickness(0)
            });
            deleteEvent.Children.Add(new Label
            {
                Text = "Delete Event",
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0)
            });
            content.Children.Add(deleteEvent);

            scrollView.Content = content;
            rootLayout.Children.Add(scrollView);

            var busyOverlay = new BoxView
            {
                BackgroundColor = Color.White,
                Opacity = 0.7
            };
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(busyOverlay, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(busyOverlay, new Rectangle(0, 0, 1, 1));
            rootLayout.Children.Add(busyOverlay);

            var busyIndicatorLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent
            };
            busyIndicatorLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(busyIndicatorLayout, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyIndicatorLayout, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            var busyIndicator = new ActivityIndicator
            {
                Color = (Color)GetStaticResource("Accent")
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicatorLayout.Children.Add(busyIndicator);
            rootLayout.Children.Add(busyIndicatorLayout);

            Content = rootLayout;
        }

        private object GetStaticResource(string key)
        {
            // Page resources are checked first. InitializeComponent adds only
            // StringIsEmptyBooleanConverter there, so every other key falls through to
            // Application.Current.Resources.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}

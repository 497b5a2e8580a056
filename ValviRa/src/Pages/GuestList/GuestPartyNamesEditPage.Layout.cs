/*
 * Builds the guest-party edit page in code, binding its controls to view-model properties by path
 * string and layering a busy overlay above a scroll view.
 */
using System;
using FormsToolkit;
using ValviRa.Controls;
using ValviRa.Converters;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyNamesEditPage : GuestPartyPageBase
    {
        GuestPartyNamesEditPage guestPartyNamesEditPage;

        private void InitializeComponent()
        {
            if (StyleId == null)
            {
                StyleId = "guestPartyNamesEditPage";
            }
            guestPartyNamesEditPage = this;

            Resources = new ResourceDictionary
            {
                { "StringIsEmptyBooleanConverter", new StringIsEmptyBooleanConverter() }
            };

            this.SetBinding(Page.TitleProperty, "PageTitle");
            this.SetBinding(WHModelPage.NavigationIconProperty, "NavigationIcon");
            this.SetBinding(WHModelPage.LeftNavigationCommandProperty, "CancelCommand");

            var saveToolbarItem = new ToolbarItem();
            saveToolbarItem.SetBinding(MenuItem.TextProperty, "SaveOrNextButtonLabelText");
            saveToolbarItem.SetBinding(MenuItem.CommandProperty, "SaveGuestPartyCommand");
            ToolbarItems.Add(saveToolbarItem);

            var appResources = Application.Current.Resources;
            var viewBackground = (Color)appResources["ViewBackground"];
            var entryStyle = (Style)appResources["WHEntryStyle"];
            var fakeEntryStyle = (Style)appResources["WHFakeEntryStyle"];

            StackLayout CreateHeader(string text)
            {
                var headerLabel = new Label
                {
                    Text = text,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                headerLabel.SetDynamicResource(VisualElement.StyleProperty, "WHTableHeaderTextStyle");
                return new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = viewBackground,
                    Padding = new Thickness(16, 13, 16, 0),
                    Orientation = StackOrientation.Horizontal,
                    Children = { headerLabel }
                };
            }

            StackLayout CreateSpacer(string visibilityPath)
            {
                var spacer = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = 0,
                    Padding = 5,
                    BackgroundColor = viewBackground
                };
                if (visibilityPath != null)
                {
                    spacer.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                }
                return spacer;
            }

            SectionDivider CreateDivider(string visibilityPath)
            {
                var divider = new SectionDivider();
                if (visibilityPath != null)
                {
                    divider.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                }
                return divider;
            }

            Entry CreateEntry(string textPath, string placeholder, Keyboard keyboard)
            {
                var entry = new Entry
                {
                    Margin = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = entryStyle,
                    Placeholder = placeholder
                };
                if (keyboard != null)
                {
                    entry.Keyboard = keyboard;
                }
                entry.SetBinding(Entry.TextProperty, textPath);
                entry.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
                return entry;
            }

            StackLayout CreateNameSection(string personPath)
            {
                var titlePicker = new Picker { Title = "Title" };
                titlePicker.SetBinding(Picker.ItemsSourceProperty, "Titles");
                titlePicker.SetBinding(Picker.SelectedItemProperty, personPath + ".Title");

                return new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Vertical,
                    Padding = 10,
                    Margin = 0,
                    Children =
                    {
                        new Label
                        {
                            Text = "Guest Name",
                            Margin = new Thickness(5, 0, 0, -5),
                            FontSize = 12
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                titlePicker,
                                CreateEntry(personPath + ".FirstName", "First name", null)
                            }
                        },
                        CreateEntry(personPath + ".LastName", "Last name", null)
                    }
                };
            }

            Grid CreateSwitchGrid(Label label, string toggledPath)
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0,
                    Margin = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                grid.Children.Add(label);

                var toggle = new Switch { HorizontalOptions = LayoutOptions.End };
                Grid.SetRow(toggle, 0);
                Grid.SetColumn(toggle, 1);
                toggle.SetBinding(Switch.IsToggledProperty, toggledPath);
                grid.Children.Add(toggle);
                return grid;
            }

            Button CreatePartyTypeButton(string partyType, string stylePath, int column)
            {
                var button = new Button
                {
                    Text = partyType,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CommandParameter = partyType
                };
                Grid.SetRow(button, 0);
                Grid.SetColumn(button, column);
                button.SetBinding(Button.CommandProperty, "SelectPartyTypeCommand");
                button.SetBinding(VisualElement.StyleProperty, stylePath);
                return button;
            }

            Label CreateAddressLabel()
            {
                var addressLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Style = fakeEntryStyle,
                    Margin = new Thickness(5, 0)
                };
                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAddressEditCommand");
                addressLabel.GestureRecognizers.Add(tapGesture);
                return addressLabel;
            }

            StackLayout CreateAddressStack(Label addressLabel, IValueConverter visibilityConverter)
            {
                var addressStack = new StackLayout
                {
                    Padding = 0,
                    Margin = 0,
                    Spacing = 0,
                    Children = { addressLabel }
                };
                addressStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayAddress", converter: visibilityConverter));
                return addressStack;
            }

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = viewBackground
            };

            var scrollView = new ScrollView();
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));

            var mainStack = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mainStack.Children.Add(new SectionDivider());

            var partySizeHeader = CreateHeader("How many people in the party?");
            partySizeHeader.SetBinding(VisualElement.IsVisibleProperty, "ShowPartySizeOptions");
            mainStack.Children.Add(partySizeHeader);

            var partyTypeGrid = new Grid
            {
                Margin = new Thickness(5, 0),
                Padding = 5
            };
            partyTypeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            partyTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            partyTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            partyTypeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            partyTypeGrid.Children.Add(CreatePartyTypeButton("Single", "SingleButtonStyle", 0));
            partyTypeGrid.Children.Add(CreatePartyTypeButton("Couple", "CoupleButtonStyle", 1));
            partyTypeGrid.Children.Add(CreatePartyTypeButton("Family", "FamilyButtonStyle", 2));

            var partySizeOptions = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = 0,
                Children =
                {
                    new SectionDivider(),
                    partyTypeGrid,
                    new SectionDivider()
                }
            };
            partySizeOptions.SetBinding(VisualElement.IsVisibleProperty, "ShowPartySizeOptions");
            mainStack.Children.Add(partySizeOptions);

            mainStack.Children.Add(CreateSpacer(null));
            mainStack.Children.Add(new SectionDivider());
            mainStack.Children.Add(CreateNameSection("GuestParty.PrimaryGuestPerson"));
            mainStack.Children.Add(new SectionDivider());

            mainStack.Children.Add(CreateSpacer("IsSingle"));
            mainStack.Children.Add(CreateDivider("IsSingle"));

            var plusOneLabel = new Label
            {
                Text = "Include a Plus One?",
                Margin = new Thickness(10, 5)
            };
            plusOneLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
            var plusOneOption = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                Padding = 10,
                Margin = 0,
                Children = { CreateSwitchGrid(plusOneLabel, "IncludePlusOne") }
            };
            plusOneOption.SetBinding(VisualElement.IsVisibleProperty, "IsSingle");
            mainStack.Children.Add(plusOneOption);
            mainStack.Children.Add(CreateDivider("IsSingle"));

            mainStack.Children.Add(CreateSpacer("IncludePlusOne"));
            mainStack.Children.Add(CreateDivider("IncludePlusOne"));

            var plusOneSection = CreateNameSection("GuestParty.PlusOnePerson");
            plusOneSection.SetBinding(VisualElement.IsVisibleProperty, "IncludePlusOne");
            var nameUnknownLabel = new Label
            {
                Text = "Name unknown?",
                FontSize = 12,
                Margin = 5
            };
            plusOneSection.Children.Add(CreateSwitchGrid(nameUnknownLabel, "GuestParty.PlusOnePerson.IsNameUnknown"));
            mainStack.Children.Add(plusOneSection);

            var plusOneDivider = CreateDivider("IncludePlusOne");
            plusOneDivider.Margin = new Thickness(0, 0, 0, 5);
            mainStack.Children.Add(plusOneDivider);

            var additionalPersonsView = new RepeaterView();
            additionalPersonsView.SetBinding(RepeaterView.ItemsSourceProperty, "AdditionalPersons");
            additionalPersonsView.SetValue(RepeaterView.ItemTemplateProperty, LoadDataTemplate());

            var addGuestButton = new Button
            {
                ImageSource = "green_plus_button_toolbar.png",
                Padding = new Thickness(15, 0, 0, 0),
                Text = "Add a guest to this party",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 250,
                HorizontalOptions = LayoutOptions.Start
            };
            addGuestButton.SetDynamicResource(VisualElement.StyleProperty, "WhiteBtnStyle");
            addGuestButton.SetBinding(Button.CommandProperty, "AddGuestPersonCommand");

            var familySection = new StackLayout
            {
                Children =
                {
                    additionalPersonsView,
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = viewBackground,
                        Padding = new Thickness(20, 10),
                        Orientation = StackOrientation.Horizontal,
                        Children = { addGuestButton }
                    }
                }
            };
            familySection.SetBinding(VisualElement.IsVisibleProperty, "IsFamily");
            mainStack.Children.Add(familySection);

            mainStack.Children.Add(CreateHeader("Contact Information"));

            var addressLabel = CreateAddressLabel();
            addressLabel.SetBinding(Label.TextProperty, "DisplayAddress");

            var addressPlaceholderLabel = CreateAddressLabel();
            addressPlaceholderLabel.Text = "Address (Optional)";
            addressPlaceholderLabel.TextColor = Color.FromHex("#AAAAB3");

            var addressSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 15, 10, 0),
                Margin = new Thickness(0, 0, 0, 5),
                Spacing = 0,
                Children =
                {
                    CreateAddressStack(addressLabel, (IValueConverter)appResources["StringHasValueBooleanConverter"]),
                    CreateAddressStack(addressPlaceholderLabel, (IValueConverter)Resources["StringIsEmptyBooleanConverter"]),
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#555555"),
                        Margin = new Thickness(5, 0)
                    }
                }
            };

            var contactSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    new SectionDivider(),
                    addressSection,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 10, 10, 0),
                        Margin = new Thickness(0, 0, 0, 5),
                        Spacing = 0,
                        Children = { CreateEntry("GuestParty.PrimaryGuestPerson.Phone", "Phone (Optional)", Keyboard.Telephone) }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(10, 5, 10, 0),
                        Margin = new Thickness(0, 0, 0, 5),
                        Children = { CreateEntry("GuestParty.PrimaryGuestPerson.Email", "Email (Optional)", Keyboard.Email) }
                    },
                    new SectionDivider()
                }
            };
            mainStack.Children.Add(contactSection);

            var saveButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 20,
                Style = (Style)appResources["GreenBtnStyle"]
            };
            saveButton.SetBinding(Button.TextProperty, "SaveOrNextButtonLabelText");
            saveButton.SetBinding(Button.CommandProperty, "SaveGuestPartyCommand");
            saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            mainStack.Children.Add(saveButton);

            scrollView.Content = mainStack;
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

            var busyIndicator = new ActivityIndicator
            {
                Color = (Color)appResources["Accent"]
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");

            var loadingLabel = new Label
            {
                Text = "Loading...",
                HorizontalOptions = LayoutOptions.Center
            };
            loadingLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");

            var loadingStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { busyIndicator, loadingLabel }
            };
            loadingStack.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            AbsoluteLayout.SetLayoutFlags(loadingStack, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(loadingStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            rootLayout.Children.Add(loadingStack);

            Content = rootLayout;
        }
    }
}

/*
 * Builds the guest party name editor in code: toolbar actions, party-size buttons, name fields and
 * a plus-one section, all bound by name to view-model properties.
 */
using System;
using ValviRa.ViewModel.GuestList;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyNamesEditPage : GuestPartyPageBase
    {
        private Grid PartySizeOptions;

        public GuestPartyNamesEditPage()
        {
            InitializeComponent();
        }

        public bool ShowPartySizeOptions
        {
            set
            {
                PartySizeOptions.IsVisible = value;
                // Shows exactly one of the two: the size options or SingleEnabled.
                SingleEnabled.IsVisible = !value;
            }
        }

        private void InitializeComponent()
        {
            this.SetBinding(TitleProperty, "PageTitle");

            var cancelItem = new ToolbarItem();
            cancelItem.SetBinding(MenuItem.IconProperty, "NavigationIcon");
            cancelItem.SetBinding(MenuItem.CommandProperty, "CancelCommand");
            ToolbarItems.Add(cancelItem);

            var saveItem = new ToolbarItem();
            saveItem.SetBinding(MenuItem.TextProperty, "SaveOrNextButtonLabelText");
            saveItem.SetBinding(MenuItem.CommandProperty, "SaveGuestPartyCommand");
            ToolbarItems.Add(saveItem);

            var partySizeLabel = new Label { Text = "Party size" };
            partySizeLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowPartySizeOptions");

            PartySizeOptions = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            PartySizeOptions.SetBinding(VisualElement.IsVisibleProperty, "ShowPartySizeOptions");

            var singleButton = new Button { Text = "Single", CommandParameter = "Single" };
            singleButton.SetBinding(Button.CommandProperty, "SelectPartyTypeCommand");
            singleButton.SetBinding(Button.StyleProperty, "SingleButtonStyle");
            PartySizeOptions.Children.Add(singleButton, 0, 0);

            var coupleButton = new Button { Text = "Couple", CommandParameter = "Couple" };
            coupleButton.SetBinding(Button.CommandProperty, "SelectPartyTypeCommand");
            coupleButton.SetBinding(Button.StyleProperty, "CoupleButtonStyle");
            PartySizeOptions.Children.Add(coupleButton, 1, 0);

            var familyButton = new Button { Text = "Family", CommandParameter = "Family" };
            familyButton.SetBinding(Button.CommandProperty, "SelectPartyTypeCommand");
            familyButton.SetBinding(Button.StyleProperty, "FamilyButtonStyle");
            PartySizeOptions.Children.Add(familyButton, 2, 0);

            var titlePicker = new Picker { Title = "Title" };
            titlePicker.SetBinding(Picker.ItemsSourceProperty, "Titles");
            titlePicker.SetBinding(Picker.SelectedItemProperty, "GuestParty.PrimaryGuestPerson.Title");

            var firstNameEntry = new Entry { Placeholder = "First name" };
            firstNameEntry.SetBinding(Entry.TextProperty, "GuestParty.PrimaryGuestPerson.FirstName");
            firstNameEntry.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");

            var lastNameEntry = new Entry { Placeholder = "Last name" };
            lastNameEntry.SetBinding(Entry.TextProperty, "GuestParty.PrimaryGuestPerson.LastName");
            lastNameEntry.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");

            var plusOneRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            plusOneRow.SetBinding(VisualElement.IsVisibleProperty, "IsSingle");

            var plusOneLabel = new Label { Text = "Include a plus one", VerticalOptions = LayoutOptions.Center };
            plusOneLabel.SetBinding(VisualElement.IsVisibleProperty, "IsSingle");
            plusOneRow.Children.Add(plusOneLabel);

            var plusOneSwitch = new Switch { HorizontalOptions = LayoutOptions.EndAndExpand };
            plusOneSwitch.SetBinding(VisualElement.IsVisibleProperty, "IsSingle");
            plusOneSwitch.SetBinding(Switch.IsToggledProperty, "IncludePlusOne");
            plusOneRow.Children.Add(plusOneSwitch);

            var plusOneSection = new StackLayout();
            plusOneSection.SetBinding(VisualElement.IsVisibleProperty, "IsSingle");

            var plusOneDetails = new StackLayout();
            plusOneDetails.SetBinding(VisualElement.IsVisibleProperty, "IncludePlusOne");
            plusOneSection.Children.Add(plusOneDetails);

            var plusOneTitleLabel = new Label { Text = "Plus one" };
            plusOneTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "IncludePlusOne");
            plusOneDetails.Children.Add(plusOneTitleLabel);

            var plusOneTitlePicker = new Picker { Title = "Title" };
            plusOneTitlePicker.SetBinding(VisualElement.IsVisibleProperty, "IncludePlusOne");
            plusOneTitlePicker.SetBinding(Picker.ItemsSourceProperty, "Titles");
            plusOneTitlePicker.SetBinding(Picker.SelectedItemProperty, "GuestParty.PlusOnePerson.Title");
            plusOneDetails.Children.Add(plusOneTitlePicker);

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 16,
                    Children =
                    {
                        partySizeLabel,
                        PartySizeOptions,
                        titlePicker,
                        firstNameEntry,
                        lastNameEntry,
                        plusOneRow,
                        plusOneSection
                    }
                }
            };
        }
    }
}

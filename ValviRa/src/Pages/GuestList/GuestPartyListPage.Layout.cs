/*
 * Builds the guest party list page in code, with every binding resolved against the page's binding
 * context. It creates two grouped ListViews that fill the same AbsoluteLayout area and shows one
 * at a time: the name/group list binds IsVisible to IsByRsvpStatus through
 * NegatingBooleanConverter, and the RSVP list binds it directly. Both lists share busy and refresh
 * bindings, and they sit under a loading overlay and an empty-list message. Resources are looked
 * up through FindStaticResource, so headers and templates are added to Resources before the lists
 * read them by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Behaviors;
using ValviRa.Controls;
using ValviRa.Converters;
using ValviRa.Model;
using ValviRa.ViewModel;
using ValviRa.ViewModel.GuestList;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ValviRa.Pages.GuestList
{
    public partial class GuestPartyListPage : GuestEventPageBase
    {
        /// <summary>
        /// Order matters here: the "tableHeader", "guestPartyGroupHeaderTemplate" and
        /// "guestPartyTemplate" entries must be in Resources before the lists fetch them, or the
        /// lookup falls through to application resources.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("guestPartyListPage", this);
            if (StyleId == null)
                StyleId = "guestPartyListPage";

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("DateTimeDisplayConverter", new DateTimeDisplayConverter());
            resources.Add("HasValueBooleanConverter", new HasValueBooleanConverter());
            resources.Add("StringIsEmptyBooleanConverter", new StringIsEmptyBooleanConverter());

            var guestPartyItemLoader = new GuestPartyItemTemplate();
            var guestPartyTemplate = new DataTemplate(guestPartyItemLoader.LoadDataTemplate);
            guestPartyItemLoader.parentValues = new object[] { guestPartyTemplate, resources, this };
            guestPartyItemLoader.root = this;
            resources.Add("guestPartyTemplate", guestPartyTemplate);

            // Header shown above the list grouped by name or group
            var tableHeader = new StackLayout { Padding = 0, Margin = 0, Spacing = 0 };
            tableHeader.BackgroundColor = (Color)FindStaticResource("ViewBackground");

            var eventHeader = new StackLayout { Padding = 0, Margin = 0, Spacing = 0 };
            eventHeader.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("GuestEvent", converter: (IValueConverter)resources["HasValueBooleanConverter"]));
            eventHeader.Children.Add(CreateGuestEventRow((IValueConverter)resources["DateTimeDisplayConverter"]));
            eventHeader.Children.Add(new SectionDivider());
            eventHeader.Children.Add(CreateFilterTabs());

            tableHeader.Children.Add(eventHeader);
            tableHeader.Children.Add(new SectionDivider());
            resources.Add("tableHeader", tableHeader);

            // Header shown above the list grouped by RSVP status
            var byRsvpTableHeader = new StackLayout { Padding = 0, Margin = 0, Spacing = 0 };
            byRsvpTableHeader.BackgroundColor = (Color)FindStaticResource("ViewBackground");
            byRsvpTableHeader.Children.Add(CreateGuestEventRow((IValueConverter)resources["DateTimeDisplayConverter"]));
            byRsvpTableHeader.Children.Add(new SectionDivider());
            byRsvpTableHeader.Children.Add(CreateFilterTabs());
            byRsvpTableHeader.Children.Add(new SectionDivider());
            resources.Add("byRsvpTableHeader", byRsvpTableHeader);

            var groupHeaderLoader = new GuestPartyGroupHeaderTemplate();
            var guestPartyGroupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { guestPartyGroupHeaderTemplate, resources, this };
            groupHeaderLoader.root = this;
            resources.Add("guestPartyGroupHeaderTemplate", guestPartyGroupHeaderTemplate);

            SetBinding(Page.TitleProperty, new Binding("PageTitle"));
            SetDynamicResource(VisualElement.BackgroundColorProperty, "ViewBackground");

            var addToolbarItem = new ToolbarItem();
            addToolbarItem.IconImageSource = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("green_plus_button_toolbar.png");
            addToolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("AddGuestPartyCommand"));
            ToolbarItems.Add(addToolbarItem);

            var contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                BackgroundColor = Color.White
            };
            contentStack.Children.Add(new SectionDivider());

            var absoluteLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            absoluteLayout.BackgroundColor = (Color)FindStaticResource("ViewBackground");

            // List grouped by name or group
            var guestPartyList = new ListView();
            guestPartyList.SetBinding(ListView.ItemsSourceProperty, new Binding("GuestPartiesGrouped"));
            guestPartyList.GroupDisplayBinding = new Binding("Key");
            guestPartyList.IsGroupingEnabled = true;
            guestPartyList.SetBinding(ListView.IsPullToRefreshEnabledProperty, new Binding("IsNotBusy"));
            guestPartyList.SetBinding(ListView.RefreshCommandProperty, new Binding("ForceRefreshCommand"));
            guestPartyList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            guestPartyList.HasUnevenRows = true;
            guestPartyList.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsByRsvpStatus", converter: (IValueConverter)FindStaticResource("NegatingBooleanConverter")));
            AbsoluteLayout.SetLayoutFlags(guestPartyList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(guestPartyList, new Rectangle(0, 0, 1, 1));
            guestPartyList.SeparatorColor = (Color)FindStaticResource("ListSeparator");
            guestPartyList.Header = FindStaticResource("tableHeader");
            guestPartyList.GroupHeaderTemplate = (DataTemplate)FindStaticResource("guestPartyGroupHeaderTemplate");
            guestPartyList.BackgroundColor = (Color)FindStaticResource("ViewBackground");
            guestPartyList.ItemTemplate = (DataTemplate)FindStaticResource("guestPartyTemplate");
            guestPartyList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedGuestParty", BindingMode.TwoWay));

            var guestPartyTappedBehavior = new EventToCommandBehavior();
            guestPartyTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            guestPartyTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ShowGuestPartyDetailCommand"));
            guestPartyTappedBehavior.Converter = (IValueConverter)FindStaticResource("SelectedItemConverter");
            guestPartyList.Behaviors.Add(guestPartyTappedBehavior);
            absoluteLayout.Children.Add(guestPartyList);

            // List grouped by RSVP status
            var rsvpList = new ListView();
            rsvpList.SetBinding(ListView.ItemsSourceProperty, new Binding("GuestPartyPersonsByRsvpStatusAndParty"));
            rsvpList.GroupDisplayBinding = new Binding("Key");
            rsvpList.IsGroupingEnabled = true;
            rsvpList.SetBinding(ListView.IsPullToRefreshEnabledProperty, new Binding("IsNotBusy"));
            rsvpList.SetBinding(ListView.RefreshCommandProperty, new Binding("ForceRefreshCommand"));
            rsvpList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBusy", BindingMode.OneWay));
            rsvpList.HasUnevenRows = true;
            rsvpList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsByRsvpStatus"));
            AbsoluteLayout.SetLayoutFlags(rsvpList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(rsvpList, new Rectangle(0, 0, 1, 1));
            rsvpList.SeparatorColor = (Color)FindStaticResource("ListSeparator");
            rsvpList.Header = FindStaticResource("byRsvpTableHeader");
            rsvpList.BackgroundColor = (Color)FindStaticResource("ViewBackground");

            var rsvpTappedBehavior = new EventToCommandBehavior();
            rsvpTappedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            rsvpTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ShowRsvpGuestPartyDetailCommand"));
            rsvpTappedBehavior.Converter = (IValueConverter)FindStaticResource("SelectedItemConverter");
            rsvpList.Behaviors.Add(rsvpTappedBehavior);

            var rsvpGroupHeaderLoader = new RsvpGroupHeaderTemplate();
            var rsvpGroupHeaderTemplate = new DataTemplate(rsvpGroupHeaderLoader.LoadDataTemplate);
            rsvpGroupHeaderLoader.parentValues = new object[] { rsvpGroupHeaderTemplate, rsvpList, absoluteLayout, contentStack, this };
            rsvpGroupHeaderLoader.root = this;
            rsvpList.GroupHeaderTemplate = rsvpGroupHeaderTemplate;

            var rsvpItemLoader = new RsvpItemTemplate();
            var rsvpItemTemplate = new DataTemplate(rsvpItemLoader.LoadDataTemplate);
            rsvpItemLoader.parentValues = new object[] { rsvpItemTemplate, rsvpList, absoluteLayout, contentStack, this };
            rsvpItemLoader.root = this;
            rsvpList.ItemTemplate = rsvpItemTemplate;
            absoluteLayout.Children.Add(rsvpList);

            // Loading indicator
            var loadingStack = new StackLayout();
            loadingStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            AbsoluteLayout.SetLayoutFlags(loadingStack, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(loadingStack, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            loadingStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "ViewBackground");

            var activityIndicator = new ActivityIndicator();
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            activityIndicator.Color = (Color)FindStaticResource("Accent");
            loadingStack.Children.Add(activityIndicator);

            var loadingLabel = new Label
            {
                Text = "Loading Guests...",
                HorizontalOptions = LayoutOptions.Center
            };
            loadingLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
            loadingStack.Children.Add(loadingLabel);
            absoluteLayout.Children.Add(loadingStack);

            // Empty list message
            var emptyStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(16, 0)
            };
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoGuestPartiesFound"));
            AbsoluteLayout.SetLayoutFlags(emptyStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(emptyStack, new Rectangle(0, 0, 1, 1));
            emptyStack.SetDynamicResource(VisualElement.BackgroundColorProperty, "WindowBackground");

            var emptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 22,
                TextColor = Color.FromRgb(211, 210, 210)
            };
            emptyLabel.SetBinding(Label.TextProperty, new Binding("NoGuestPartiesFoundMessage"));
            emptyStack.Children.Add(emptyLabel);
            absoluteLayout.Children.Add(emptyStack);

            contentStack.Children.Add(absoluteLayout);
            contentStack.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 0.5,
                BackgroundColor = Color.FromRgb(220, 220, 220)
            });

            Content = contentStack;
        }

        /// <summary>
        /// Each header calls this separately, so each header gets its own row; tapping anywhere in
        /// the row runs ShowGuestEventDetailCommand.
        /// </summary>
        private StackLayout CreateGuestEventRow(IValueConverter dateTimeDisplayConverter)
        {
            var eventRow = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = 10,
                Spacing = 0,
                Margin = 0,
                BackgroundColor = Color.White
            };
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowGuestEventDetailCommand"));
            eventRow.GestureRecognizers.Add(tapGesture);

            var nameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            nameLabel.SetBinding(Label.TextProperty, new Binding("GuestEvent.Name"));
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "WHListItemTextStyle");
            nameLabel.StyleId = "SessionItem";
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nameLabel.Margin = new Thickness(10, 0);
            eventRow.Children.Add(nameLabel);

            var dateLabel = new Label { HorizontalOptions = LayoutOptions.Center };
            dateLabel.SetBinding(Label.TextProperty, new Binding("GuestEvent.StartDate", converter: dateTimeDisplayConverter));
            dateLabel.SetDynamicResource(VisualElement.StyleProperty, "WHDetailTextStyle");
            dateLabel.StyleId = "SessionItem";
            dateLabel.VerticalTextAlignment = TextAlignment.Center;
            dateLabel.Margin = new Thickness(10, 0);
            eventRow.Children.Add(dateLabel);

            return eventRow;
        }

        private CustomSegmentedControl CreateFilterTabs()
        {
            var filterTabs = new CustomSegmentedControl
            {
                TintColor = Color.White,
                SelectedTextColor = Color.FromRgb(10, 10, 10),
                BackgroundColor = Color.White
            };
            filterTabs.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowFilterTabs"));
            // Each of the two headers builds its own control, and the TwoWay binding keeps both in
            // step through SelectedSegment; indexes follow insertion order: 0 By Name, 1 By Group,
            // 2 By RSVP Status.
            filterTabs.SetBinding(SegmentedControl.FormsPlugin.Abstractions.SegmentedControl.SelectedSegmentProperty,
                new Binding("SelectedSegment", BindingMode.TwoWay));
            filterTabs.Children.Add(new SegmentedControlOption { Text = "By Name" });
            filterTabs.Children.Add(new SegmentedControlOption { Text = "By Group" });
            filterTabs.Children.Add(new SegmentedControlOption { Text = "By RSVP Status" });
            return filterTabs;
        }

        private object FindStaticResource(string key)
        {
            // A page key shadows an application key of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // If neither dictionary has the key, this indexer throws KeyNotFoundException.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Row of the list grouped by name or group: one GuestParty.
        /// </summary>
        sealed class GuestPartyItemTemplate
        {
            internal object[] parentValues;
            internal GuestPartyListPage root;

            /// <summary>
            /// Each inflated row is a fresh GuestPartyCell.
            /// </summary>
            internal object LoadDataTemplate() => new Cells.GuestPartyCell();
        }

        sealed class GuestPartyGroupHeaderTemplate
        {
            internal object[] parentValues;
            internal GuestPartyListPage root;

            /// <summary>
            /// Runs when the list inflates a header, so root must already be set by then.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGroupHeaderCell();
        }

        sealed class RsvpGroupHeaderTemplate
        {
            internal object[] parentValues;
            internal GuestPartyListPage root;

            /// <summary>
            /// Both lists use the same header cell factory.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGroupHeaderCell();
        }

        /// <summary>
        /// Row of the list grouped by RSVP status: one GuestPartyGrouping, shown by its DisplayName.
        /// </summary>
        sealed class RsvpItemTemplate
        {
            internal object[] parentValues;
            internal GuestPartyListPage root;

            /// <summary>
            /// Cells are built by the page at inflation time through root.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateGuestPartyCell();
        }
    }
}

/*
 * Builds the guest party page entirely in code, binding each view to properties and commands of a
 * GuestPartyListViewModel expected as BindingContext. Two grouped lists share one Grid cell, and
 * IsByRsvpStatus decides which one shows. Each list gets its own header from CreateHeader, showing
 * event info and filter tabs. Item taps go through ExecuteCommand, which runs a command only when
 * it exists and accepts the item. A busy indicator and an empty-state label sit on top of the
 * lists.
 */
using System.Dynamic;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsToolkit;
using ValviRa.Cells;
using ValviRa.ViewModel.GuestList;
using SegmentedTabs = SegmentedControl.FormsPlugin.Abstractions.SegmentedControl;

namespace ValviRa.Pages.GuestList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestPartyListPage : GuestEventPageBase
    {
        public GuestPartyListPage()
        {
            BuildLayout();
        }

        void BuildLayout()
        {
            // Bindings resolve against BindingContext, so the title and every other bound value
            // stay empty until a view model is assigned.
            SetBinding(TitleProperty, nameof(GuestPartyListViewModel.PageTitle));

            var addItem = new ToolbarItem { Text = "Add" };
            addItem.SetBinding(MenuItem.CommandProperty, nameof(GuestPartyListViewModel.AddGuestPartyCommand));
            ToolbarItems.Add(addItem);

            // With grouping on, each group's Key property supplies its group header text.
            var partyList = new ListView
            {
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key"),
                Header = CreateHeader(),
                ItemTemplate = new DataTemplate(typeof(GuestPartyCell))
            };
            partyList.SetBinding(ListView.ItemsSourceProperty, nameof(GuestPartyListViewModel.GuestPartiesGrouped));
            partyList.SetBinding(ListView.IsPullToRefreshEnabledProperty, nameof(GuestPartyListViewModel.IsNotBusy));
            partyList.SetBinding(ListView.RefreshCommandProperty, nameof(GuestPartyListViewModel.ForceRefreshCommand));
            // OneWay keeps the list's own end of the refresh gesture from writing back into
            // IsBusy; only the view model ends refreshing.
            partyList.SetBinding(ListView.IsRefreshingProperty, nameof(GuestPartyListViewModel.IsBusy), BindingMode.OneWay);
            // This hides the party list when IsByRsvpStatus is true, while the binding on the
            // second list shows it only then, so exactly one list is visible.
            var hideForRsvp = new DataTrigger(typeof(ListView))
            {
                Binding = new Binding(nameof(GuestPartyListViewModel.IsByRsvpStatus)),
                Value = true
            };
            hideForRsvp.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            partyList.Triggers.Add(hideForRsvp);
            // TwoWay pushes the user's selection into SelectedGuestParty; the RSVP list has no
            // such binding.
            partyList.SetBinding(ListView.SelectedItemProperty, nameof(GuestPartyListViewModel.SelectedGuestParty), BindingMode.TwoWay);
            // If BindingContext is not a GuestPartyListViewModel, the command is null and
            // ExecuteCommand does nothing.
            partyList.ItemTapped += (sender, e) =>
                ExecuteCommand((BindingContext as GuestPartyListViewModel)?.ShowGuestPartyDetailCommand, e.Item);

            var rsvpList = new ListView
            {
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key"),
                Header = CreateHeader(),
                ItemTemplate = new DataTemplate(typeof(GuestPartyCell))
            };
            rsvpList.SetBinding(ListView.ItemsSourceProperty, nameof(GuestPartyListViewModel.GuestPartyPersonsByRsvpStatusAndParty));
            rsvpList.SetBinding(ListView.IsPullToRefreshEnabledProperty, nameof(GuestPartyListViewModel.IsNotBusy));
            rsvpList.SetBinding(ListView.RefreshCommandProperty, nameof(GuestPartyListViewModel.ForceRefreshCommand));
            rsvpList.SetBinding(ListView.IsRefreshingProperty, nameof(GuestPartyListViewModel.IsBusy), BindingMode.OneWay);
            rsvpList.SetBinding(VisualElement.IsVisibleProperty, nameof(GuestPartyListViewModel.IsByRsvpStatus));
            rsvpList.ItemTapped += (sender, e) =>
                ExecuteCommand((BindingContext as GuestPartyListViewModel)?.ShowRsvpGuestPartyDetailCommand, e.Item);

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(GuestPartyListViewModel.IsBusy));
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(GuestPartyListViewModel.IsBusy));

            var emptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(GuestPartyListViewModel.NoGuestPartiesFound));
            emptyLabel.SetBinding(Label.TextProperty, nameof(GuestPartyListViewModel.NoGuestPartiesFoundMessage));

            // With no rows or columns defined, all four children share the single cell, and later
            // children draw over earlier ones.
            Content = new Grid
            {
                Children = { partyList, rsvpList, busyIndicator, emptyLabel }
            };
        }

        View CreateHeader()
        {
            var nameLabel = new Label();
            // The path resolves through the context's GuestEvent property; StartDate is shown with
            // its default string conversion.
            nameLabel.SetBinding(Label.TextProperty, "GuestEvent.Name");

            var dateLabel = new Label();
            dateLabel.SetBinding(Label.TextProperty, "GuestEvent.StartDate");

            var eventInfo = new StackLayout { Children = { nameLabel, dateLabel } };
            var tap = new TapGestureRecognizer();
            // Tapping the event info runs ShowGuestEventDetailCommand with the event itself as the
            // parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(GuestPartyListViewModel.GuestEvent));
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(GuestPartyListViewModel.ShowGuestEventDetailCommand));
            eventInfo.GestureRecognizers.Add(tap);

            var tabs = new SegmentedTabs();
            tabs.SetBinding(VisualElement.IsVisibleProperty, nameof(GuestPartyListViewModel.ShowFilterTabs));
            // TwoWay lets a tapped segment update SelectedSegment, which the view model can use to
            // switch views.
            tabs.SetBinding(SegmentedTabs.SelectedSegmentProperty, nameof(GuestPartyListViewModel.SelectedSegment), BindingMode.TwoWay);

            return new StackLayout { Children = { eventInfo, tabs } };
        }

        static void ExecuteCommand(ICommand command, object parameter)
        {
            // Checking CanExecute first skips commands that reject the given item instead of
            // running them anyway.
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}

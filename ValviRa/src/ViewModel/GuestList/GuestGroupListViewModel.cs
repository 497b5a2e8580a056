/*
 * Shows one event's guest groups as a single titled section. After the base load, it wraps the
 * GuestGroups collection under the event's name and puts that one grouping into the bound
 * collection.
 */
using System.Threading.Tasks;
using MvvmHelpers;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestGroupListViewModel : GuestEventViewModelBase
    {
        public ObservableRangeCollection<Grouping<string, GuestGroup>> GuestGroupsGrouped { get; } = new ObservableRangeCollection<Grouping<string, GuestGroup>>();


        public GuestGroupListViewModel(Xamarin.Forms.INavigation navigation) : base(navigation)
        {
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // The base load runs first, before GuestEvent and GuestGroups are read below.
            await base.LoadPageAsync(sync);

            PageTitle = "Guest Groups";

            var group = new Grouping<string, GuestGroup>(GuestEvent.Name, GuestGroups);

            // Replace clears the collection and adds this single grouping, so the list always
            // shows exactly one section.
            GuestGroupsGrouped.Replace(group);
        }

    }
}

/*
 * Presents the current event's food options as a grouped list headed by the event name. It relies
 * on the base load to fill GuestFoodOptions first. It then replaces the grouped collection with
 * one group built from those options, so each load leaves exactly one group.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using MvvmHelpers;
using FormsToolkit;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Pages.GuestList;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestFoodOptionListViewModel : GuestEventViewModelBase
    {
        #region Constructors
        public GuestFoodOptionListViewModel(INavigation navigation) : base(navigation)
        {

        }
        #endregion

        #region Properties
        public ObservableRangeCollection<Grouping<string, GuestFoodOption>> GuestFoodOptionsGrouped { get; } = new ObservableRangeCollection<Grouping<string, GuestFoodOption>>();
        #endregion

        #region Overrides of ViewModelBase
        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);
            PageTitle = "Food Options";

            var guestFoodOption = new Grouping<string, GuestFoodOption>(GuestEvent.Name, GuestFoodOptions);
            GuestFoodOptionsGrouped.Replace(guestFoodOption);
        }
        #endregion
    }
}

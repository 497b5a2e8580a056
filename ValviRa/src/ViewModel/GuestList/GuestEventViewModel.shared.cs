/*
 * Shared base for pages that show or edit one guest event. Loading fetches the event's food
 * options and groups into bound collections and picks their section labels. Saving runs a fixed
 * sequence of overridable steps: ShouldSaveGuestEvent decides, SaveTheGuestEvent writes, a
 * "GuestEvent_list_changed" message is sent, NavigateOnGuestEventSaveAsync leaves the page, and
 * only then are local changes pushed. The food option and group commands open edit pages modally
 * for new items and on the normal stack for existing ones, which matches how the edit view models
 * close themselves.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using MvvmHelpers;
using FormsToolkit;

using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Controls;
using ValviRa.Pages.GuestList;
using Task = System.Threading.Tasks.Task;


namespace ValviRa.ViewModel.GuestList
{

    public class GuestEventViewModelBase : ViewModelBase
    {
        #region Constructors
        protected GuestEventViewModelBase(INavigation navigation = null) : base(navigation)
        {

        }
        #endregion

        #region Data Store
        /// <summary>
        /// Shortcut to the event store held by the shared StoreManager.
        /// </summary>
        protected IGuestEventStore GuestEventStore => StoreManager.GuestEventStore;
        #endregion

        #region Fields
        /// <summary>
        /// Protected so subclasses can reach the event directly; SaveTheGuestEvent writes this
        /// field, not the virtual property.
        /// </summary>
        protected GuestEvent guestEvent;

        string pageTitle = "";
        string guestFoodOptionLabelText = "";
        string groupLabelText = "";
        #endregion

        #region Properties
        public string PageTitle { get { return pageTitle; } set { SetProperty(ref pageTitle, value); } }
        public virtual GuestEvent GuestEvent { get { return guestEvent; } set { SetProperty(ref guestEvent, value); } }

        public string GuestFoodOptionLabelText { get { return guestFoodOptionLabelText; } set { SetProperty(ref guestFoodOptionLabelText, value); } }
        public string GroupLabelText { get { return groupLabelText; } set { SetProperty(ref groupLabelText, value); } }

        // Food Option
        ObservableRangeCollection<GuestFoodOption> guestFoodOptions = new ObservableRangeCollection<GuestFoodOption>();
        public ObservableRangeCollection<GuestFoodOption> GuestFoodOptions { get { return guestFoodOptions; } set { SetProperty(ref guestFoodOptions, value); } }

        // Group
        ObservableRangeCollection<GuestGroup> guestGroups = new ObservableRangeCollection<GuestGroup>();
        public ObservableRangeCollection<GuestGroup> GuestGroups { get { return guestGroups; } set { SetProperty(ref guestGroups, value); } }

        string navigationIcon;
        public string NavigationIcon { get { return navigationIcon; } set { SetProperty(ref navigationIcon, value); } }
        #endregion

        #region Overrides of ViewModelBase
        /// <summary>
        /// GuestEvent must be set before this runs, since both queries are made for it.
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
            await base.LoadPageAsync(sync);

            // Food Options
            var options = await StoreManager.GuestFoodOptionStore.GetItemsForGuestEventAsync(GuestEvent);
            GuestFoodOptions.ReplaceRange(options);
            // When the event has no food options yet, the label asks the user to add some.
            GuestFoodOptionLabelText = options.Any() ? "Food Options" : "Add Food Options";

            // Groups
            var groups = await StoreManager.GuestGroupStore.GetItemsForGuestEventAsync(GuestEvent);
            GuestGroups.ReplaceRange(groups);
            // Same rule for groups: "Groups" when any exist, "Add Groups" otherwise.
            GroupLabelText = groups.Any() ? "Groups" : "Add Groups";
        }
        #endregion

        #region Bindings

        #region Save Command
        ICommand saveGuestEventCommand;
        /// <summary>
        /// Created on first access and cached in the field, so the view always binds the same
        /// instance.
        /// </summary>
        public ICommand SaveGuestEventCommand => saveGuestEventCommand ?? (saveGuestEventCommand = new Command(async () => await SaveGuestEventAsync()));

        /// <summary>
        /// Returns at once while busy, so a double tap does not start a second save; when
        /// ShouldSaveGuestEvent refuses, nothing is written, sent or navigated.
        /// </summary>
        protected async Task SaveGuestEventAsync()
        {
            if (IsBusy)
                return;

            if (ShouldSaveGuestEvent())
            {
                await SaveTheGuestEvent();
                MessagingService.Current.SendMessage("GuestEvent_list_changed");

                await NavigateOnGuestEventSaveAsync();
                // Sync with Azure
                await StoreManager.PushAsync();
            }
        }

        /// <summary>
        /// The default write only updates, and does nothing when guestEvent is null; IsBusy is
        /// cleared in finally even if the update throws.
        /// </summary>
        protected virtual async Task SaveTheGuestEvent()
        {
            IsBusy = true;
            try
            {
                if (guestEvent != null)
                    await GuestEventStore.UpdateAsync(guestEvent);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected async Task DismissPage()
        {
            await NavigationService.TryPopAsync(Navigation);
        }

        /// <summary>
        /// The default navigation pops the current page; subclasses can override it.
        /// </summary>
        protected virtual async Task NavigateOnGuestEventSaveAsync()
        {
            await DismissPage();
        }

        /// <summary>
        /// Validation hook; the base accepts every event.
        /// </summary>
        protected virtual bool ShouldSaveGuestEvent()
        {
            return true;
        }
        #endregion

        #region Food Option Commands

        ICommand addNewFoodOptionCommand;
        public ICommand AddNewFoodOptionCommand => addNewFoodOptionCommand ?? (addNewFoodOptionCommand = new Command(async () => await AddNewFoodOptionAsync()));
        async Task AddNewFoodOptionAsync()
        {
            // The new option is tied to the current event by id, so GuestEvent must not be null
            // here.
            var foodOption = new GuestFoodOption
            {
                GuestEventId = GuestEvent.Id
            };

            // IsNewGuestFoodOption marks the page so its view model inserts instead of updating
            // and closes with a modal pop.
            var page = new GuestFoodOptionEditPage
            {
                GuestFoodOption = foodOption,
                IsNewGuestFoodOption = true
            };

            var navPage = new WHNavigationPage(page);
            await NavigationService.PushModalAsync(Navigation, navPage);
        }

        ICommand editFoodOptionCommand;
        public ICommand EditFoodOptionCommand => editFoodOptionCommand ?? (editFoodOptionCommand = new Command<GuestFoodOption>(async (foodOption) => await ShowGuestFoodOptionDetailAsync(foodOption)));
        async Task ShowGuestFoodOptionDetailAsync(GuestFoodOption guestFoodOption)
        {
            // A null selection is ignored; existing options open on the normal stack, which the
            // edit view model later pops.
            if (guestFoodOption != null)
            {
                var page = new GuestFoodOptionEditPage
                {
                    GuestFoodOption = guestFoodOption
                };
                await NavigationService.PushAsync(Navigation, page);
            }
        }

        #endregion

        #region Group Commands

        ICommand addNewGroupCommand;
        public ICommand AddNewGroupCommand => addNewGroupCommand ?? (addNewGroupCommand = new Command(async () => await AddNewGroupAsync()));
        async Task AddNewGroupAsync()
        {
            // Same pattern as food options: the new group carries the event id and opens modally,
            // marked as new.
            var nuGuestGroup = new GuestGroup
            {
                GuestEventId = GuestEvent.Id
            };

            var page = new GuestGroupEditPage
            {
                GuestGroup = nuGuestGroup,
                IsNewGuestGroup = true
            };

            var navPage = new WHNavigationPage(page);
            await NavigationService.PushModalAsync(Navigation, navPage);
        }

        ICommand editGroupCommand;
        public ICommand EditGroupCommand => editGroupCommand ?? (editGroupCommand = new Command<GuestGroup>(async (guestGroup) => await ShowGuestGroupDetailAsync(guestGroup)));
        async Task ShowGuestGroupDetailAsync(GuestGroup guestGroup)
        {
            // Existing groups open on the normal stack; a null selection does nothing.
            if (guestGroup != null)
            {
                var page = new GuestGroupEditPage
                {
                    GuestGroup = guestGroup
                };
                await NavigationService.PushAsync(Navigation, page);
            }
        }

        #endregion

        #endregion
    }
}

/*
 * Lets the user choose which guest group a guest party belongs to. LoadPageAsync fetches the
 * groups for GuestEvent and marks the one that matches the party's current GuestGroupId.
 * SelectGuestGroupCommand moves the IsSelectedInList flag from one group to another.
 * DoneButtonCommand writes the new group id to the party store, but only when it differs from the
 * stored one, and then leaves the page. IsBusy stops a load or cancel from starting while another
 * operation is still running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Model.Extensions;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
    public class GuestGroupSelectViewModel : GuestPartyViewModelBase
    {
        private GuestEvent guestEvent;
        public GuestEvent GuestEvent
        {
            get { return guestEvent; }
            set { SetProperty(ref guestEvent, value); }
        }


        public ObservableRangeCollection<GuestGroup> GuestGroups { get; set; } = new ObservableRangeCollection<GuestGroup>();


        private GuestGroup selectedGuestGroup;
        public GuestGroup SelectedGuestGroup
        {
            get { return selectedGuestGroup; }
            private set { SetProperty(ref selectedGuestGroup, value); }
        }

        public GuestGroupSelectViewModel(INavigation navigation) : base(navigation)
        {
        }

        private ICommand selectGuestGroupCommand;
        public ICommand SelectGuestGroupCommand
        {
            get { return selectGuestGroupCommand ?? (selectGuestGroupCommand = new Command<GuestGroup>(SelectGuestGroup)); }
        }

        /// <summary>
        /// Assigns the backing field directly, and UseSelectedGuestGroup reads that same field
        /// through SelectedGuestGroup.
        /// </summary>
        private void SelectGuestGroup(GuestGroup weddingInfo)
        {
            // Clears the flag on the previous choice first, so at most one group is marked as
            // selected.
            if (selectedGuestGroup != null)
            {
                selectedGuestGroup.IsSelectedInList = false;
            }

            selectedGuestGroup = weddingInfo;
            selectedGuestGroup.IsSelectedInList = true;
        }

        private ICommand doneButtonCommand;
        public ICommand DoneButtonCommand
        {
            get
            {
                return doneButtonCommand ??
                       (doneButtonCommand = new Command(async () =>
                       {
                           await UseSelectedGuestGroup();
                       }));
            }
        }

        private async Task UseSelectedGuestGroup()
        {
            // With nothing selected, Done does nothing and the page stays open.
            if (SelectedGuestGroup != null)
            {
                IsBusy = true;

                try
                {
                    // The static Equals accepts null ids, so a party with no group still compares
                    // cleanly against the chosen id.
                    if (!Equals(GuestParty.GuestGroupId, SelectedGuestGroup.Id))
                    {
                        GuestParty.GuestGroupId = SelectedGuestGroup.Id;
                        await GuestPartyStore.UpdateAsync(GuestParty);
                    }
                }
                finally
                {
                    // The pop runs inside finally, so the page closes even when the store update
                    // throws. IsBusy is reset after the pop.
                    await NavigationService.TryPopAsync(Navigation);
                    IsBusy = false;
                }
            }
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // A load that is already in progress makes later calls return at once.
            if (IsBusy)
            {
                return;
            }

            await base.LoadPageAsync(sync);

            try
            {
                IsBusy = true;

                var groups = await StoreManager.GuestGroupStore.GetItemsForGuestEventAsync(GuestEvent);
                GuestGroups.ReplaceRange(groups);

                foreach (var group in GuestGroups)
                {
                    // Only the first group whose id matches is preselected, and the loop stops
                    // there.
                    if (Equals(group.Id, GuestParty.GuestGroupId))
                    {
                        SelectedGuestGroup = group;
                        group.IsSelectedInList = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Load failures are broadcast as an "error" message instead of being thrown to the
                // caller.
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand CancelCommand
        {
            // Each read of this property builds a new Command.
            get { return new Command(async () => { await CancelAsync(); }); }
        }

        private async Task CancelAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // IsBusy is never reset here, so once the pop starts, later cancels and loads on this
            // instance return early.
            IsBusy = true;

            await NavigationService.TryPopAsync(Navigation);
        }
    }
}

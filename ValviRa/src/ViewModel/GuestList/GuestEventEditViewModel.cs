/*
 * Backs the screen for adding or editing one guest event, with IsNewGuestEvent choosing the add or
 * edit path in load, save, cancel and post-save navigation. On load it sets the title and button
 * label and formats the address. For a new event, and only once per instance, it also seeds a
 * 17:00–19:00 slot on the wedding date and stores six default groups. The overrides give the base
 * class its name check, insert-or-update save, and navigation after saving. Cancel removes a new
 * event's groups and food options, while delete asks for confirmation through MessagingService
 * before removing the event and leaving the page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ValviRa.Pages.GuestList;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Pages.Vendors;

using System.Windows.Input;

using Xamarin.Forms;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel.GuestList
{
	public class GuestEventEditViewModel : GuestEventViewModelBase
	{
		bool isNewGuestEvent = false;
		public bool IsNewGuestEvent
		{
			get { return isNewGuestEvent; }
			set { SetProperty(ref isNewGuestEvent, value); }
		}

		/// <summary>
		/// Keeps the default groups from being inserted a second time if LoadPageAsync runs again
		/// on the same instance.
		/// </summary>
		bool addedDefaultGroups = false;
		string saveOrNextButtonLabelText = "";

		public GuestEventEditViewModel (INavigation navigation) : base(navigation)
		{

		}

		public override async Task LoadPageAsync(bool sync = false)
		{
			await base.LoadPageAsync(sync);

			if (IsNewGuestEvent)
			{
				PageTitle = "Add Event";
				SaveOrNextButtonLabelText = "Done";
			}
			else
			{
				PageTitle = "Edit Event Details";
				SaveOrNextButtonLabelText = "Done";
			}

			// Recomputed on every load, so it always reflects the current address fields of
			// GuestEvent.
			DisplayAddress = AddressFormatter.FormatAddress(GuestEvent);

			// Default groups!
			if (IsNewGuestEvent && !addedDefaultGroups)
			{
				this.addedDefaultGroups = true;

				// cancel page instead of navigate to next
				this.NavigationIcon = "cancel_button.png";
				// WeddingDate is nullable, so without a wedding date both dates become null while
				// the times still default to 17:00 and 19:00.
				this.GuestEvent.StartDate = Wedding.WeddingDate?.DateTime;
				this.GuestEvent.StartTime = new TimeSpan(17, 0, 0);
				this.GuestEvent.EndDate = Wedding.WeddingDate?.DateTime;
				this.GuestEvent.EndTime = new TimeSpan(19, 0, 0);

				// add some standard groups
				await AddDefaultGroups();
			}
		}

		/// <summary>
		/// Inserts three groups for each partner, for example Name1 "Ana" gives "Ana's family",
		/// "Ana's friends" and "Ana's co-workers", all linked by GuestEvent.Id. They are stored
		/// before the event itself is saved, which is why CancelAsync deletes them.
		/// </summary>
		private async Task AddDefaultGroups()
		{
			GuestGroup newGroup = new GuestGroup
			{
				Name = Wedding.Name1 + "'s family",
				GuestEventId = GuestEvent.Id,
			};
			await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);
			newGroup = new GuestGroup
			{
				Name = Wedding.Name1 + "'s friends",
				GuestEventId = GuestEvent.Id,
			};
			await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);
				newGroup = new GuestGroup
				{
					Name = Wedding.Name1 + "'s co-workers",
					GuestEventId = GuestEvent.Id,
				};
				await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);

			newGroup = new GuestGroup
			{
				Name = Wedding.Name2 + "'s family",
				GuestEventId = GuestEvent.Id,
			};
			await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);
			newGroup = new GuestGroup
			{
				Name = Wedding.Name2 + "'s friends",
				GuestEventId = GuestEvent.Id,
			};
			await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);
				newGroup = new GuestGroup
				{
					Name = Wedding.Name2 + "'s co-workers",
					GuestEventId = GuestEvent.Id,
				};
				await this.StoreManager.GuestGroupStore.InsertAsync(newGroup);

			// Re-sync
			GuestGroups.ReplaceRange(await this.StoreManager.GuestGroupStore.GetItemsForGuestEventAsync(GuestEvent));
		}

		public string SaveOrNextButtonLabelText
		{
			get { return saveOrNextButtonLabelText; }
			set { SetProperty(ref saveOrNextButtonLabelText, value); }
		}

		/// <summary>
		/// Does nothing when GuestEvent is null, and the finally clears IsBusy even if the insert
		/// or update throws.
		/// </summary>
		protected override async Task SaveTheGuestEvent()
		{
			this.IsBusy = true;
			try
			{

				// Insert new event into the database
				if (IsNewGuestEvent && GuestEvent!= null)
				{
					await this.GuestEventStore.InsertAsync(GuestEvent);
				}
				else if (GuestEvent != null)
				{
					await this.GuestEventStore.UpdateAsync(GuestEvent);
				}
			}
			finally
			{
				this.IsBusy = false;
			}
		}

		protected override async Task NavigateOnGuestEventSaveAsync()
		{
			// A new event's edit page was pushed inside its own modal navigation page, so the
			// whole modal is popped; an edit was pushed onto the existing stack.
			if (IsNewGuestEvent)
			{
				await NavigationService.TryPopModalAsync(Navigation, true);
			}
			else
			{
				// Editing -- go back to previous
				await DismissPage();
			}
		}

		ICommand showAddressEditCommand;
		public ICommand ShowAddressEditCommand
		{
			// Created on first access and then reused.
			get { return showAddressEditCommand ?? (showAddressEditCommand = new Command(async () => await ShowAddressEditAsync())); }
		}
		private async Task ShowAddressEditAsync()
		{
			AddressEditPage addressEditPage = new AddressEditPage();
			addressEditPage.Addressable = GuestEvent;
			await NavigationService.PushAsync(Navigation, addressEditPage, true);
		}

		// Cancel the page, removing the default data of a new event
		public ICommand CancelCommand
		{
			// A new Command is built on each get.
			get { return new Command(async () => await CancelAsync()); }
		}
		private async Task CancelAsync()
		{
			if (IsBusy)
				return;
			this.IsBusy = true;

			// Only a new event has default data to undo; an edited event keeps its groups and food
			// options.
			if (IsNewGuestEvent)
			{
				await this.StoreManager.GuestFoodOptionStore.DeleteItemsForGuestEventAsync(this.guestEvent);
				await this.StoreManager.GuestGroupStore.DeleteItemsForGuestEventAsync(this.guestEvent);
			}

			// Reuses the post-save navigation, so a new event's modal is popped.
			await NavigateOnGuestEventSaveAsync();
		}

		protected override bool ShouldSaveGuestEvent()
		{
			// Essential error checking here -- make sure they have a name
			if (String.IsNullOrWhiteSpace(this.GuestEvent.Name))
			{
				MessagingService.Current.SendMessage("message", new MessagingServiceAlert
				{
					Title = "Missing Information",
					Message = "Please enter the name of the event.",
					Cancel = "OK",
				});
				return false;
			}

			return base.ShouldSaveGuestEvent();
		}

		private string displayAddress;
		public string DisplayAddress
		{
			get { return displayAddress; }
			set
			{
				SetProperty(ref displayAddress, value);
			}
		}

		public ICommand DeleteGuestEventCommand
		{
			get { return new Command(ShowDeleteConfirmation); }
		}

		private void ShowDeleteConfirmation()
		{
			if (IsBusy || GuestEvent == null)
				return;

			// Cleared in OnCompleted once the user answers, so taps while the question is open are
			// ignored.
			this.IsBusy = true;

			string msg = "Are you sure you want to delete " + GuestEvent.Name + "?";
			MessagingService.Current.SendMessage("question", new MessagingServiceQuestion
			{
				Title = "Please Confirm",
				Question = msg,
				Positive = "Delete this Event",
				Negative = "Cancel",
				OnCompleted = async (result) =>
				{
					if (result)
					{
						await DeleteGuestEventAndPopAsync();
					}
					this.IsBusy = false;
				},
			});
		}

		private async Task DeleteGuestEventAndPopAsync()
		{
			// The event is removed before the list is notified, so a list that reloads on the
			// message no longer finds it.
			await StoreManager.GuestEventStore.RemoveAsync(GuestEvent);

			// Send message so the GuestEventList updates itself and doesn't display this deleted event
			MessagingService.Current.SendMessage("GuestEvent_list_changed");

			// Remove the GuestEventEditPage from stack before we try to navigate to the GuestEventListPage
			Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);

			// The page just below the top was removed, so this single pop goes back two levels;
			// the stack needs at least two pages for that removal.
			await NavigationService.TryPopAsync(Navigation, animated: true);

			// Push the deleted event to azure
			await StoreManager.PushAsync();
		}

	}

}

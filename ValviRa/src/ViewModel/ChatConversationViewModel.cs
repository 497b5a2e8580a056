/*
 * Backs a single chat thread. Assigning a conversation runs the inherited load command, which
 * reads that conversation's stored chat items, fills in missing avatar URLs, replaces the bound
 * list and marks the conversation read. Sending adds a new item to the visible list and clears the
 * entry text, then writes the item to the chat item store, broadcasts a list-changed message and
 * pushes changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;

using Xamarin.Forms;
using FormsToolkit;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Helpers;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
	public class ChatConversationViewModel : ViewModelBase
	{
		public ObservableRangeCollection<ChatItem> ChatItems { get; } = new ObservableRangeCollection<ChatItem>();

		string outgoingText = string.Empty;
		public string OutGoingText 
		{
			get { return outgoingText;} 
			set { SetProperty(ref outgoingText, value); }
		}

		Conversation conversation = null;
		public Conversation Conversation
		{
			get { return conversation;}
			set
			{
				SetProperty(ref conversation, value);
				if (value != null) 
				{
					// Loading happens on each non-null assignment, so setting Conversation is what
					// fills the page; assigning null leaves ChatItems as they were.
					LoadPageCommand.Execute(null);
				}
			}
		}

		public ChatConversationViewModel() : base(null)
		{
		}

		public async override Task LoadPageAsync(bool sync = false)
		{
			await base.LoadPageAsync(sync);

			// Skips a load while another is running, and skips conversations without an id; a null
			// Conversation also gives a null id here.
			if (IsBusy || Conversation?.Id == null)
				return;

			try
			{
				IsBusy = true;

				if (Conversation == null)
				{
					await Helpers.NavigationService.TryPopAsync(Navigation, true);
					return;
				}

				var chatItems = await StoreManager.ChatItemStore.GetItemsForConversationAsync(Conversation);
				foreach (var chatItem in chatItems)
				{
					if (chatItem.AvatarUrl == null)
						chatItem.AvatarUrl = await chatItem.GetAvatarUrlAsync();
				}

				// Avatars are filled in first, so the list is swapped in one range operation with
				// complete items.
				ChatItems.ReplaceRange(chatItems);
				await Conversation.UpdateLastReadChatItemAsync();

			}
			catch (Exception ex)
			{
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				IsBusy = false;
			}
		}

		ICommand sendCommand;
		public ICommand SendCommand =>
			sendCommand ?? (sendCommand = new Command(async () => await SendChatItemAsync()));

		async Task SendChatItemAsync()
		{
			var chatItem = new ChatItem
			{
				Text = OutGoingText,
				SentDate = DateTime.Now,
				ConversationId = Conversation.Id,
				AccountUserId = Settings.UserId,
				AvatarUrl = Settings.AvatarUrl
			};

			// The item shows in the list and the entry is cleared before any store call is
			// awaited.
			ChatItems.Add(chatItem);
			OutGoingText = string.Empty;

			await StoreManager.ChatItemStore.InsertAsync(chatItem);
			// Announces the change so other listeners can refresh before the push finishes.
			MessagingService.Current.SendMessage("ChatItem_list_changed");
			await StoreManager.PushAsync();
		}
	}
}

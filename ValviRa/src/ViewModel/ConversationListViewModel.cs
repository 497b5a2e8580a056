/*
 * Drives the conversation list. A load reads all conversations, and optionally syncs chat items
 * and account-conversation links too. It then fills in each conversation's avatar, display name,
 * last message text and time, and unread flag, and rebuilds a copy ordered by message time for
 * display. It also decides whether the start button shows, based on how many wedding persons
 * exist, and sets an empty-state message. The commands push a chat page for a tapped conversation
 * or an account selection page.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FormsToolkit;

using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Helpers;
using ValviRa.Pages;
using ValviRa.Services;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
	public class ConversationListViewModel:ViewModelBase
	{
		public ObservableRangeCollection<Conversation> Conversations { get; } = new ObservableRangeCollection<Conversation>();
		public ObservableRangeCollection<Conversation> ConversationsSorted { get; } = new ObservableRangeCollection<Conversation>();

		/// <summary>
		/// Conversations with no LastMessageTime are left out rather than placed last, and the
		/// newest message comes first; for example, times 10:30 and 09:00 sort as 10:30, then
		/// 09:00.
		/// </summary>
		void SortConversations()
		{
			var conversationsSorted = Conversations.Where(x => x.LastMessageTime != null).OrderByDescending(x => x.LastMessageTime);
			ConversationsSorted.ReplaceRange(conversationsSorted);
		}

		#region Bindable Properites

		bool noConversationsFound;
		public bool NoConversationsFound
		{
			get { return noConversationsFound; }
			set { SetProperty(ref noConversationsFound, value); }
		}

		string noConversationsFoundMessage;
		public string NoConversationsFoundMessage
		{
			get { return noConversationsFoundMessage; }
			set
			{ SetProperty(ref noConversationsFoundMessage, value); }
		}

		bool showConversationButton;
		public bool ShowConversationButton
		{
			get { return showConversationButton; }
			set
			{ SetProperty(ref showConversationButton, value); }
		}
		#endregion

		#region Commands

		ICommand showDetailCommand;
		public ICommand ShowDetailCommand =>
			showDetailCommand ?? (showDetailCommand = new Command<Conversation>(async (conversation) => await ShowDetailAsync(conversation)));

		async Task ShowDetailAsync(Conversation conversation)
		{
			// A null parameter, such as a binding with no selected item, does nothing.
			if (conversation != null)
			{
				Page page = null;
				page = new ChatConversationPage() { Conversation = conversation };
				await NavigationService.PushAsync(Navigation, page, true);
			}
		}

		ICommand startConversationCommand;
		public ICommand StartConversationCommand =>
			startConversationCommand ?? (startConversationCommand = new Command(async () => await StartConversationAsync()));

		async Task StartConversationAsync()
		{
			Page page = null;
			page = new ChatAccountSelectPage();
			await NavigationService.PushAsync(Navigation, page, true);
		}
		#endregion

		public ConversationListViewModel(INavigation navigation) : base(navigation)
		{
		}

		public async override Task LoadPageAsync(bool sync = false)
		{
			// Checked before the base load, so an overlapping call returns without doing any work.
			if (IsBusy)
				return;

			await base.LoadPageAsync(sync);

			try
			{
				IsBusy = true;
				// The sync flag goes to the conversation fetch, and the two follow-up store syncs
				// run only when sync is true.
				Conversations.ReplaceRange(await StoreManager.ConversationStore.GetItemsAsync(sync));
				if (sync)
				{
					await StoreManager.ChatItemStore.SyncAsync(false);
					await StoreManager.AccountConversationStore.SyncAsync(false);
				}

				foreach (var conversation in Conversations)
				{
					if (conversation.AvatarUrl == null)
						conversation.AvatarUrl = await conversation.GetAvatarUrlAsync();

					if (conversation.DisplayName == null)
						conversation.DisplayName = await conversation.GetDisplayNameAsync();

					var chatItemList = await StoreManager.ChatItemStore.GetItemsForConversationAsync(conversation);
					if (chatItemList != null && chatItemList.Count > 0)
					{
						// Takes the final item in the order the store returns; items sent at 09:00
						// and then 10:30 give LastMessageTime 10:30.
						var lastChatItem = chatItemList.Last();
						conversation.LastMessageText = lastChatItem.Text;
						conversation.LastMessageTime = lastChatItem.SentDate;
					}
					else
					{
						// A null time drops the conversation from ConversationsSorted;
						// LastMessageText is not reset here.
						conversation.LastMessageTime = null;
					}

					var unReadCount = await conversation.GetUnreadChatItemCountAsync();
					// Any unread count above zero, such as 3, marks the conversation unread; 0
					// clears the flag.
					conversation.IsUnread = unReadCount > 0 ? true : false;
				}

				SortConversations();

				var weddingPersonList = await StoreManager.WeddingPersonStore.GetItemsAsync(false);
				// With zero or one wedding person the start-conversation button is hidden; two or
				// more show it.
				if (weddingPersonList.Count() < 2)
				{
					ShowConversationButton = false;
				}
				else
				{
					ShowConversationButton = true;
				}

				// Counts the full list, not the sorted one, so conversations that exist but have
				// no messages do not trigger the empty-state message.
				if (Conversations.Count == 0)
				{
					NoConversationsFoundMessage = "No Messages Yet";
					NoConversationsFound = true;
				}
				else
				{
					NoConversationsFound = false;
				}
			}
			catch (Exception ex)
			{
				// Errors go out as an "error" message instead of being rethrown; the finally block
				// still clears IsBusy.
				MessagingService.Current.SendMessage("error", ex);
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}

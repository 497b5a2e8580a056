/*
 * Shows one conversation's messages: the page builds its own view model, keeps the list scrolled
 * to the newest item and listens on a pusher channel for that conversation while visible. Setting
 * Conversation passes it to the base page's view model and starts an async title update.
 * Conversation should be set before the page appears, because the subscription is made only in
 * OnAppearing.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValviRa.Cells;
using ValviRa.Controls;
using ValviRa.Interfaces;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.ViewModel;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatConversationPage : WHModelPage
    {
        /// <summary>
        /// Resolved once in the constructor and shared by OnAppearing and OnDisappearing.
        /// </summary>
        private readonly IPusherChannelListener pusherListener;

        public ChatConversationPage()
        {
            pusherListener = DependencyService.Get<IPusherChannelListener>();

            InitializeComponent();

            //
            // After componenet was created, set up the model
            //

            var vm = new ChatConversationViewModel();
            BindingContext = vm;

            //
            // Bind for updates to the list
            //

            RefreshPageMessageKey = "ChatItem_list_changed";
            // After any change to ChatItems, jumps without animation to the last item (with 5
            // items, index 4). An empty list is skipped because there is no last item.
            vm.ChatItems.CollectionChanged += (_ , __) =>
            {
                var count = vm.ChatItems.Count;
                if (count > 0)
                {
                    var last = vm.ChatItems[ count - 1 ];
                    ChatItemsListView.ScrollTo(last, ScrollToPosition.End, false);
                }
            };
        }

        private void ChatItemsListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection on both select and tap keeps a row from staying highlighted.
            ChatItemsListView.SelectedItem = null;
        }
        private void ChatItemsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ChatItemsListView.SelectedItem = null;
        }

        /// <summary>
        /// Gets or sets the current <see cref="Conversation"/> that we display messages for.
        /// </summary>
        /// <value>The <see cref="Conversation"/>.</value>
        public Conversation Conversation
        {
            get => (ViewModel as ChatConversationViewModel)?.Conversation;

            set
            {
                if (ViewModel is ChatConversationViewModel chatViewModel)
                {
                    chatViewModel.Conversation = value;
                }

                if (value != null)
                {
                    // Execute starts the title update without awaiting it, so Title can change
                    // after the setter returns. Setting null leaves the old Title in place.
                    UpdateTitleCommand.Execute(null);
                }
            }
        }

        private Command UpdateTitleCommand => new Command(async () =>
        {
            await UpdateTitleAsync();
        });

        private async Task UpdateTitleAsync()
        {
            // Value of Conversation might be null!
            if (Conversation != null)
            {
                Title = await Conversation?.GetDisplayNameAsync();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Conversation != null)
            {
                // A Conversation set after the page appears is not subscribed until it appears
                // again.
                pusherListener.SubscribeConversation(Conversation.Id);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Called even when OnAppearing made no subscription.
            pusherListener.UnsubscribeConversation();
        }
    }
}

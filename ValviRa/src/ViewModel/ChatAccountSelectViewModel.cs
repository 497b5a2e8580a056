/*
 * Lets the user tick other wedding people and opens a chat with exactly that group plus the user.
 * LoadPageAsync fills Persons with everyone but the user, and SelectPersonCommand toggles each
 * person's tick. StartConversationCommand searches the stored conversations for one whose accounts
 * match the group, and when none does it creates the conversation and its account links. The chat
 * page then takes the place of this page on the stack.
 */
using FormsToolkit;
using MvvmHelpers;
using System.Linq;
using System.Windows.Input;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Pages;
using Xamarin.Forms;

namespace ValviRa.ViewModel
{
    public class ChatAccountSelectViewModel : ViewModelBase
    {
        public ObservableRangeCollection<WeddingPerson> Persons { get; } = new ObservableRangeCollection<WeddingPerson>();

        public ChatAccountSelectViewModel(INavigation navigation) : base(navigation) { }

        ICommand selectPersonCommand;
        public ICommand SelectPersonCommand =>
            selectPersonCommand ?? (selectPersonCommand = new Command<WeddingPerson>(person => SelectPerson(person)));

        void SelectPerson(WeddingPerson person)
        {
            // Toggles the flag on the item itself; StartConversationAsync later reads these flags
            // back from Persons.
            person.IsSelectedInList = !person.IsSelectedInList;
        }

        ICommand startConversationCommand;
        public ICommand StartConversationCommand =>
            startConversationCommand ?? (startConversationCommand = new Command(async () => await StartConversationAsync()));

        async System.Threading.Tasks.Task StartConversationAsync()
        {
            // Create a new conversation with checked subjects
            var persons = Persons.Where(x => x.IsSelectedInList).ToList();
            // Include ourselves by default
            persons.Add(await StoreManager.WeddingPersonStore.GetItemWithAccountIdAsync(Settings.UserId));

            // The count includes the user, so ticking two people gives 3.
            var personCount = persons.Count;

            // With nobody ticked the count is 1, and the method does nothing.
            if (personCount > 1)
            {
                var conversations = await StoreManager.ConversationStore.GetItemsAsync();
                Conversation matchingConversation = null;
                foreach (var conversation in conversations)
                {
                    // Accounts are read for each conversation in turn, and the first conversation
                    // that passes both checks is used.
                    var accounts = await StoreManager.AccountConversationStore.GetAccountsForConversationAsync(conversation);
                    bool allPersonsPresent = true;
                    foreach (var person in persons)
                    {
                        // Check that this person is included, and skip to the next conversation if not
                        if (!accounts.Any(x => x.AccountUserId == person.AccountId))
                        {
                            allPersonsPresent = false;
                            break;
                        }
                    }

                    // If allPersonsPersent is false, we've already skipped. If it's true, we'll
                    // also want to make sure the account counts match. E.g., if you select 2 people,
                    // it shouldn't access a conversation with all 2 of those people + your wife (3 people)
                    // Also don't *only* include yourself, e.g. "Chat with yourself" -> Send message
                    allPersonsPresent &= accounts.Count == personCount;
                    if (allPersonsPresent)
                    {
                        matchingConversation = conversation;
                        break;
                    }
                }

                if (matchingConversation == null)
                {
                    // The conversation is inserted before its links, and each link reads
                    // matchingConversation.Id after that insert. One link is stored for every
                    // person in the group, the user included.
                    matchingConversation = new Conversation();
                    await StoreManager.ConversationStore.InsertAsync(matchingConversation);
                    foreach (var person in persons)
                    {
                        var accountConversation = new AccountConversation
                        {
                            ConversationId = matchingConversation.Id,
                            AccountUserId = person.AccountId
                        };
                        await StoreManager.AccountConversationStore.InsertAsync(accountConversation);
                    }
                }

                ChatConversationPage page = new ChatConversationPage()
                {
                    Conversation = matchingConversation
                };
                await NavigationService.PushAsync(Navigation, page, true);

                // After the push the stack ends with this page and then the chat, so removing the
                // entry under the chat makes Back skip this selection page. For example, [A,
                // Select, Chat] becomes [A, Chat].
                if (Navigation.NavigationStack.Count > 2)
                {
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                }
            }
        }

        public override async System.Threading.Tasks.Task LoadPageAsync(bool sync = false)
        {
            // The IsBusy check comes before the base load, so a second call made while a load is
            // running skips everything.
            if (IsBusy)
                return;

            await base.LoadPageAsync(sync);

            try
            {

                IsBusy = true;
                // The list is swapped in one ReplaceRange call; on failure the exception is sent
                // as an "error" message and Persons keeps its previous contents.
                var persons = await StoreManager.WeddingPersonStore.GetWeddingPersonsExceptMeAsync();
                Persons.ReplaceRange(persons.ToList());
            }
            catch (System.Exception ex)
            {
                MessagingService.Current.SendMessage("error", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

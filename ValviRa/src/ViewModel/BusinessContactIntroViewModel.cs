/*
 * Sends the user's first message to a business and records it as the opening chat item of a
 * conversation. LoadPageAsync fills the name fields and the default message from Settings and
 * takes a snapshot of the wedding's guest count and date. ContactBusinessCommand then runs
 * ContactBusinessAsync, which builds one request from the form, Settings and the wedding profile
 * held by the base class. Only when the service reports success does it show the success page,
 * store and announce the chat item, log, push changed names to the account and offer to save
 * changed wedding details. The snapshot from LoadPageAsync is what those later change checks
 * compare against.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Services;
using FormsToolkit;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class BusinessContactIntroViewModel : Wedding.WeddingProfileViewModel
    {
        public BusinessContactIntroViewModel(INavigation navigation) : base(navigation) { }

        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the view model is constructed;
        /// ContactBusinessAsync sends its request through it.
        /// </summary>
        readonly IBusinessService businessService = DependencyService.Get<IBusinessService>();

        private Conversation conversation;
        public Conversation Conversation { get => conversation; set => SetProperty(ref conversation, value); }
        /// <summary>
        /// SearchPosition and VendorTypeName are set by the page that opens this one and are passed
        /// only to the log calls after a successful contact.
        /// </summary>
        public int? SearchPosition { get; internal set; }
        private BusinessInfo businessInfo;
        public BusinessInfo BusinessInfo { get => businessInfo; set => SetProperty(ref businessInfo, value); }
        public string VendorTypeName { get; set; }

        string message;
        public string Message { get { return message; } set { SetProperty(ref message, value); } }
        private string firstName;
        public string FirstName { get { return firstName; } set { SetProperty(ref firstName, value); } }

        private string lastName;
        public string LastName { get { return lastName; } set { SetProperty(ref lastName, value); } }

        /// <summary>
        /// Filled in LoadPageAsync from the wedding person's display role and sent with the
        /// request; it stays null when there is no wedding person.
        /// </summary>
        private string weddingRoleDisplay;

        ICommand contactBusinessCommand;
        public ICommand ContactBusinessCommand =>
            contactBusinessCommand ?? (contactBusinessCommand = new Command(async () => await ContactBusinessAsync()));

        // initialize on page load
        private DateTime? savedWeddingDate;
        /// <summary>
        /// Together with savedWeddingDate, this holds the guest count as it was at load;
        /// ContactBusinessAsync compares the current values with these to decide whether to ask
        /// about saving.
        /// </summary>
        private int? savedGuestCount;

        async Task ContactBusinessAsync()
        {
            // The IsBusy guard drops a second tap while a send is still running.
            if (IsBusy)
                return;

            if (!IsNetworkConnected("Please connect to the Internet to continue.", "Network Required"))
                return;

            IsBusy = true;

            var contactRequest = new BusinessContactRequest
            {
                weddingId = Settings.WeddingId,
                contactFirstName = FirstName,
                contactLastName = LastName,
                weddingDate = WeddingDate,
                weddingPersonId = Settings.WeddingPersonId,
                deviceId = Settings.DeviceId,

                message = Message,
                conversationId = Conversation.Id,
                businessLookupId = BusinessInfo.BusinessLookupId,

                name1 = Wedding.Name1,
                name2 = Wedding.Name2,
                lastName1 = Wedding.LastName1,
                lastName2 = Wedding.LastName2,
                clothing1 = Wedding.Role1,
                clothing2 = Wedding.Role2,
                weddingCity = Wedding.City,
                weddingRegion = Wedding.Region,
                weddingCountry = Wedding.Country,
                weddingRole = weddingPerson?.WeddingRole,
                weddingRoleDisplay = weddingRoleDisplay
            };

            // The chat item is built before the network call, so its SentDate is the moment the
            // user sent and not when the server answered; it is stored locally only after success.
            var chatItem = new ChatItem
            {
                Text = Message,
                SentDate = DateTime.Now,
                ConversationId = Conversation.Id,
                AccountUserId = Settings.UserId,
                AvatarUrl = Settings.AvatarUrl
            };

            // A false result leads to the alert in the else branch, and in that case nothing is
            // stored, logged or pushed.
            if (await businessService.ContactBusiness(contactRequest))
            {
                // The success page is pushed before the local work that follows, so the user
                // already sees it while the insert, logs and account update run.
                await ShowSuccessPageAsync();
                await StoreManager.ChatItemStore.InsertAsync(chatItem);
                // Sent only after the insert has completed, so a listener that reloads chat items
                // finds the new one.
                MessagingService.Current.SendMessage("ChatItem_list_changed");

                LogService.LogUserSpecialAction("Contacted Business", BusinessInfo, VendorTypeName, null, SearchPosition);
                await LogBusinessLookupEvent(BusinessInfo, "Business Contact Conversation", VendorTypeName, true, SearchPosition);

                // Update account names if they've changed
                if (!Equals(FirstName, Settings.FirstName) || !Equals(LastName, Settings.LastName))
                {
                    // Equals on two strings compares them ordinally and case-sensitively, so
                    // changing "ann" to "Ann" also sends this update.
                    var updateRequest = new AccountChangeInfoRequest
                                        {
                                            firstName = FirstName,
                                            lastName = LastName
                                        };

                    IAuthenticationService authService = DependencyService.Get<IAuthenticationService>();
                    try
                    {
                        await authService.AccountChangeInfoAsync(updateRequest);
                    }
                    catch
                    {
                        // Not critical; ignore any error
                    }
                }

                // ask to save wedding date and guest count if it's changed
                if (!Equals(savedGuestCount, Wedding.GuestCount) || !Equals(savedWeddingDate, WeddingDate))
                {
                    // ShouldSaveWedding asks the user, and the wedding is saved only on a yes. For
                    // example, a guest count of 100 at load and 120 now leads here, while two null
                    // values count as equal and do not.
                    if (await ShouldSaveWedding())
                        await SaveTheWedding();
                }

                // If there's a failure here it will be logged but we don't have to
                // notify the user
                await StoreManager.PushAsync();
            }
            else
            {
                // Something broke! Let the user know
                var alert = new MessagingServiceAlert
                {
                    Title = "Oops",
                    Message = "We couldn't contact the business. Please try again.",
                    Cancel = "OK"
                };

                // The alert goes out as a "message" for whichever listener shows it.
                MessagingService.Current.SendMessage("message", alert);
            }          

            // Reached on both outcomes, so the command can run again after a failure too.
            IsBusy = false;
        }

        private async Task ShowSuccessPageAsync()
        {
            // Hands the stored business on to BusinessContactSuccessPage.
            var page = new BusinessContactSuccessPage
            {
                BusinessInfo = businessInfo
            };
            await NavigationService.PushAsync(Navigation, page, true);
        }

        public override async Task LoadPageAsync(bool sync = false)
        {
            // The base load runs first; the wedding person and wedding read after it are the ones
            // it has set up.
            await base.LoadPageAsync(sync);
            if (weddingPerson != null)
            {
                weddingRoleDisplay = await weddingPerson?.GetDisplayRoleAsync(false);
            }
            FirstName = Settings.FirstName;
            LastName = Settings.LastName;
            savedGuestCount = Wedding.GuestCount;
            savedWeddingDate = Wedding.WeddingDate?.LocalDateTime;
            // Resets the message to the default text on every load, replacing anything the user
            // typed earlier.
            Message = $"Hi, I found you on ValviRa. I would like more information on your business and prices.";
        }
    }
}

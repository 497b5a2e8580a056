/*
 * Builds the state for the home dashboard of a wedding planner. LoadPageAsync reads the current
 * Wedding, the task, payment, vendor, conversation, person and invitation stores, and Settings,
 * then turns the results into bindable properties: next and last items, counts, progress
 * fractions, budget text, a countdown, reminder flags and the menu icon. The command handlers
 * briefly highlight a tile with the SelectedItemBackground resource, then push a page or send a
 * MessagingService message, then restore UnselectedItemBackground. The class passes itself to the
 * ad loader as the delegate for two native ad units. NextReloadAds throttles how often those units
 * are requested, and the NextVendor setter can clear that throttle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Xamarin.Forms;
using ValviRa.Controls;
using ValviRa.Interfaces;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages;
using ValviRa.Pages.Payments;
using ValviRa.Pages.Tasks;
using ValviRa.Pages.Vendors;
using ValviRa.Services;
using ValviRa.ViewModel.Payment;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model.Extensions;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class HomeViewModel : ViewModelBase, IAccountSetupReminderSource, IAdLoaderNativeDelegate
    {
        /// <summary>
        /// Static, so every instance shares one manager resolved through DependencyService when the
        /// type is first used; it is read only to format the last payment amount in the user's
        /// currency.
        /// </summary>
        private static readonly ICurrencyManager currencyManager = DependencyService.Get<ICurrencyManager>();
        /// <summary>
        /// Answers whether the vendor search entry points should be offered; LoadPageAsync asks it
        /// on every load.
        /// </summary>
        private readonly IConfigService configService = DependencyService.Get<IConfigService>();
        /// <summary>
        /// Requests the two native ad units, records their clicks and impressions; the unit id
        /// strings passed to it must match the ones tested in ShowAdUnit.
        /// </summary>
        private readonly IAdLoaderService adLoaderService = DependencyService.Get<IAdLoaderService>();

        /// <summary>
        /// Fraction of the planning period already elapsed, in 0..1; CalculateDaysToWedding sets it
        /// and floors it to 0.03 so the bar never looks empty; it stays unchanged when either date
        /// is missing.
        /// </summary>
        private float percentDaysPassed;
        public float PercentDaysPassed
        {
            get => this.percentDaysPassed;
            set => SetProperty(ref this.percentDaysPassed, value);
        }

        /// <summary>
        /// Share of tasks completed in 0..1; after TaskPercentString is derived from it,
        /// LoadPageAsync raises it to at least 0.03, so the text can read 0% while the bar shows a
        /// sliver.
        /// </summary>
        private float percentTasksComplete;
        public float PercentTasksComplete
        {
            get => this.percentTasksComplete;
            set => SetProperty(ref this.percentTasksComplete, value);
        }

        private int tasksToDo;
        public int TasksToDo
        {
            get => this.tasksToDo;
            set => SetProperty(ref this.tasksToDo, value);
        }

        private int tasksCompleted;
        public int TasksCompleted
        {
            get => this.tasksCompleted;
            set => SetProperty(ref this.tasksCompleted, value);
        }

        private string taskPercentString;
        public string TaskPercentString
        {
            get => this.taskPercentString;
            set => SetProperty(ref this.taskPercentString, value);
        }

        private int vendorsToHire;
        public int VendorsToHire
        {
            get => this.vendorsToHire;
            set => SetProperty(ref this.vendorsToHire, value);
        }

        /// <summary>
        /// Holds one of three amounts, chosen by RemainingBudgetOrTotalPaymentsLabel: remaining
        /// budget, how far spending is over budget (made positive), or the plain sum of payments;
        /// null until payments are first loaded.
        /// </summary>
        private decimal? remainingBudgetOrTotalPayments;

        public decimal? RemainingBudgetOrTotalPayments
        {
            get => this.remainingBudgetOrTotalPayments;
            set => SetProperty(ref this.remainingBudgetOrTotalPayments, value);
        }

        /// <summary>
        /// The default matches the branch taken when the wedding has no positive budget.
        /// </summary>
        private string remainingBudgetOrTotalPaymentsLabel = "Total Payments";
        public string RemainingBudgetOrTotalPaymentsLabel
        {
            get => this.remainingBudgetOrTotalPaymentsLabel;
            set => SetProperty(ref this.remainingBudgetOrTotalPaymentsLabel, value);
        }

        /// <summary>
        /// Set from Wedding.IsPaymentSetupComplete during loads where payments are visible.
        /// </summary>
        private string noPaymentsLabel = "Set Up Payments";
        public string NoPaymentsLabel
        {
            get => this.noPaymentsLabel;
            set => SetProperty(ref this.noPaymentsLabel, value);
        }

        /// <summary>
        /// Swapped for the unread variant when any conversation has unread chat items.
        /// </summary>
        private string hamburgerIcon = "hamburger_icon.png";
        public string HamburgerIcon
        {
            get => this.hamburgerIcon;
            set => SetProperty(ref this.hamburgerIcon, value);
        }

        /// <summary>
        /// Filled on each load with the signed-in email from Settings.
        /// </summary>
        private string accountVerifyEmailText = "";
        public string AccountVerifyEmailText
        {
            get => this.accountVerifyEmailText;
            set => SetProperty(ref this.accountVerifyEmailText, value);
        }

        private bool isShowingVerifyEmailReminder;
        public bool IsShowingVerifyEmailReminder
        {
            get => this.isShowingVerifyEmailReminder;
            set => SetProperty(ref this.isShowingVerifyEmailReminder, value);
        }

        private bool isEmailVerified;
        public bool IsEmailVerified
        {
            get => this.isEmailVerified;
            set => SetProperty(ref this.isEmailVerified, value);
        }

        private bool isShowingUpgradeToPremium;
        public bool IsShowingUpgradeToPremium
        {
            get => this.isShowingUpgradeToPremium;
            set => SetProperty(ref this.isShowingUpgradeToPremium, value);
        }

        private bool isShowingPendingInvitations;
        public bool IsShowingPendingInvitations
        {
            get => this.isShowingPendingInvitations;
            set => SetProperty(ref this.isShowingPendingInvitations, value);
        }

        /// <summary>
        /// Exactly one of the two invite placements is switched on when the current person may
        /// invite; otherwise both keep their earlier values, which start as false.
        /// </summary>
        private bool isShowingInviteOthersToPlanLocationOnScreen1;
        public bool IsShowingInviteOthersToPlanLocationOnScreen1
        {
            get => this.isShowingInviteOthersToPlanLocationOnScreen1;
            set => SetProperty(ref this.isShowingInviteOthersToPlanLocationOnScreen1, value);
        }

        private bool isShowingInviteOthersToPlanLocationOnScreen2;
        public bool IsShowingInviteOthersToPlanLocationOnScreen2
        {
            get => this.isShowingInviteOthersToPlanLocationOnScreen2;
            set => SetProperty(ref this.isShowingInviteOthersToPlanLocationOnScreen2, value);
        }

        private string pendingInvitationDetailText;
        public string PendingInvitationDetailText
        {
            get => this.pendingInvitationDetailText;
            set => SetProperty(ref this.pendingInvitationDetailText, value);
        }

        private string daysUntilWedding;
        public string DaysUntilWedding
        {
            get => this.daysUntilWedding;
            set => SetProperty(ref this.daysUntilWedding, value);
        }

        /// <summary>
        /// UTC moment before which SetupAdUnits skips reloading; the constructor and the NextVendor
        /// setter set it to now so the next call reloads.
        /// </summary>
        private DateTime NextReloadAds { get; set; }

        /// <summary>
        /// Reloads both native units only when the throttle time has passed, then pushes it two
        /// minutes ahead. Example: a load at 10:00 sets the limit to 10:02, a load at 10:01 is
        /// skipped, and a load at 10:03 reloads. The suggestion unit gets NextVendor as extra
        /// context, so LoadPageAsync calls this only after NextVendor is set.
        /// </summary>
        protected void SetupAdUnits()
        {
            // Strictly greater than, so a call in the same instant as the reset does nothing; in
            // practice the reset always comes earlier than this check.
            if (DateTime.UtcNow > NextReloadAds)
            {
                adLoaderService.LoadNativeAdUnit("/YOUR_NETWORK_CODE/HomeNativeAdUnit", "YOUR_HOME_NATIVE_CANVAS_TARGET", Wedding, null, this);
                adLoaderService.LoadNativeAdUnit("/YOUR_NETWORK_CODE/HomeSuggestionNativeAdUnit", "YOUR_HOME_SUGGESTION_CANVAS_TARGET", Wedding, NextVendor, this);

                NextReloadAds = DateTime.UtcNow.AddMinutes(2);
            }
        }

        private ICommand performDfpAdClickCommand;
        /// <summary>
        /// Created lazily and cached, so the binding always gets the same instance; the string
        /// parameter is the clicked ad entry, forwarded with the top unit's id.
        /// </summary>
        public ICommand PerformDfpAdClickCommand => this.performDfpAdClickCommand ?? (this.performDfpAdClickCommand =
            new Command<string>((string adEntry) =>
            {
                this.adLoaderService.HandleAdClick("/YOUR_NETWORK_CODE/HomeNativeAdUnit", adEntry);
            }));

        private ICommand performSuggestedAdClickCommand;
        /// <summary>
        /// Same as the command above, but attributes the click to the suggestion unit.
        /// </summary>
        public ICommand PerformSuggestedAdClickCommand => this.performSuggestedAdClickCommand ?? (this.performSuggestedAdClickCommand =
            new Command<string>((string adEntry) =>
            {
                this.adLoaderService.HandleAdClick("/YOUR_NETWORK_CODE/HomeSuggestionNativeAdUnit", adEntry);
            }));

        public HomeViewModel(INavigation navigation) : base(navigation)
        {
            // Sets the throttle to the present, so the first SetupAdUnits after a little time has
            // passed loads ads at once.
            NextReloadAds = DateTime.UtcNow;
        }

        /// <summary>
        /// Refreshes every dashboard property in a fixed order. The next and last task, payment and
        /// vendor are loaded and get their category names before they are published, so bindings
        /// never see them half filled. Counts, budget and countdown come next. Ads are requested
        /// only after NextVendor is set. Menu icon, reminders and invitations come last.
        /// </summary>
        public override async Task LoadPageAsync(bool sync = false)
        {
            // Every step below dereferences this.Wedding, which is checked straight after this
            // call.
            await base.LoadPageAsync(sync);

            if (this.Wedding == null)
            {
                // if wedding fail to load just logout to show logon page
                MessagingService.Current.SendMessage("logout");
                // Returning here leaves every property with its value from the previous load.
                return;
            }

            // Category names are fetched asynchronously and written onto the model before
            // assignment, so the detail row shows them at first render.
            Model.Task nextTask = await this.StoreManager.TaskStore.GetNextTaskAsync();
            if (nextTask != null)
            {
                nextTask.CategoryName = await nextTask.GetCategoryNameAsync();
            }

            // HasNextTask is derived right after, so the two stay in step.
            this.NextTask = nextTask;
            this.HasNextTask = this.NextTask != null;

            Model.Task lastTask = await this.StoreManager.TaskStore.GetLastTaskAsync();

            if (lastTask != null)
            {
                lastTask.CategoryName = await lastTask.GetCategoryNameAsync();
            }

            this.LastTask = lastTask;
            this.HasLastTask = this.LastTask != null;
            // Empty text when there is no completed task, so no stale date from an earlier load
            // remains.
            this.LastTaskCompletedString = this.HasLastTask ? "Completed: " + this.LastTask.GetDisplayCompletedDate() : "";

            // Settings.CanAccessPayments is read here on each load; when it is false, none of the
            // payment properties are touched and they keep earlier values.
            if (IsPaymentsVisible)
            {
                Model.Payment nextPayment = await this.StoreManager.PaymentStore.GetNextPaymentAsync();

                if (nextPayment != null)
                {
                    nextPayment.CategoryName = await nextPayment.GetCategoryNameAsync();
                }

                this.NextPayment = nextPayment;
                this.HasNextPayment = this.NextPayment != null;

                Model.Payment lastPayment = await this.StoreManager.PaymentStore.GetLastPaymentAsync();

                if (lastPayment != null)
                {
                    lastPayment.CategoryName = await lastPayment.GetCategoryNameAsync();

                }

                this.LastPayment = lastPayment;
                this.HasLastPayment = this.LastPayment != null;

                // Falls back to the word Paid when the last payment has no amount. Otherwise the
                // amount is formatted with the currency format specifier under the culture mapped
                // from Settings.CurrencyCode, giving for example a currency-symbol amount followed
                // by " on " and the display date.
                string paidText = "Paid";
                if (this.HasLastPayment && this.LastPayment != null && this.LastPayment.Amount.HasValue)
                {
                    var culture = currencyManager.GetCulture(Settings.CurrencyCode);
                    paidText = this.LastPayment.Amount.Value.ToString("C", culture);
                }

                this.LastPaymentCompletedString = this.HasLastPayment ? paidText + " on " + this.LastPayment.GetDisplayCompletedDate() : "";
            }

            // Either a vendor still to hire or null; both texts below are set in each branch, so
            // nothing from an earlier vendor remains.
            Model.Vendor nextVendor = await this.StoreManager.VendorStore.GetNextVendorToHireAsync();

            if (nextVendor != null)
            {
                nextVendor.CategoryName = await nextVendor.GetCategoryNameAsync();
                nextVendor.VendorTypeName = await nextVendor.GetVendorTypeNameAsync();
                this.FindVendor = "Search for Vendors";
                // FormattedString fills the vendor's details into the given template.
                this.SearchForVendor = nextVendor.FormattedString("Search {0} Title");
            }
            else
            {
                this.FindVendor = string.Empty;
                this.SearchForVendor = string.Empty;
            }

            // Goes through the setter, which compares vendor types and may reset the ad throttle
            // before SetupAdUnits runs further down.
            this.NextVendor = nextVendor;
            // The backing field has no public property and is read only by the two flags below.
            this.hasNextVendor = this.NextVendor != null;

            this.IsVendorSearchVisible = await this.configService.ShouldShowVendorSearchAsync();
            // With a next vendor, exactly one of these two flags is true, depending on the config
            // answer; without one, both are false.
            this.HasNextVendorNoSearch = this.hasNextVendor && !this.IsVendorSearchVisible;
            this.IsNextVendorSearchVisible = this.IsVendorSearchVisible && this.hasNextVendor;

            this.TasksCompleted = await this.StoreManager.TaskStore.GetCompleteTaskCountAsync();
            this.TasksToDo = await this.StoreManager.TaskStore.GetIncompleteTaskCountAsync();

            // Example: 3 completed and 9 to do give 12 in total, 0.25, and "25%". 2 of 3 gives
            // 0.666…, which the int cast truncates to "66%". No tasks at all skips the division
            // and gives 0 and "0%".
            int tasksTotal = this.TasksCompleted + this.TasksToDo;
            this.PercentTasksComplete = tasksTotal > 0 ? ((float)(1f * this.TasksCompleted / tasksTotal)) : 0;
            int percentInt = (int)(this.PercentTasksComplete * 100);
            this.TaskPercentString = $"{percentInt}%";

            // Runs after the text is built, so only the bar is lifted to the 3% minimum.
            if (this.PercentTasksComplete < 0.03f)
            {
                this.PercentTasksComplete = 0.03f;
            }

            this.VendorsToHire = await this.StoreManager.VendorStore.GetVendorsToHireCountAsync();

            if (IsPaymentsVisible)
            {
                // Payments with no amount count as zero; an empty store sums to 0.
                decimal amount = (await this.StoreManager.PaymentStore.GetItemsAsync()).Sum(payment => payment.Amount ?? 0);
                // Example: budget 20000 and payments 23500 give -3500, which is negated to 3500
                // with the label Over Budget; payments of 5000 would give 15000 with the label
                // Remaining Budget. Without a positive budget, the plain sum is shown as Total
                // Payments.
                if (this.Wedding.Budget > 0)
                {
                    this.RemainingBudgetOrTotalPayments = this.Wedding.Budget - amount;

                    if (this.RemainingBudgetOrTotalPayments < 0)
                    {
                        this.RemainingBudgetOrTotalPayments = -this.RemainingBudgetOrTotalPayments;
                        this.RemainingBudgetOrTotalPaymentsLabel = "Over Budget";
                    }
                    else
                    {
                        this.RemainingBudgetOrTotalPaymentsLabel = "Remaining Budget";
                    }
                }
                else
                {
                    this.RemainingBudgetOrTotalPaymentsLabel = "Total Payments";
                    this.RemainingBudgetOrTotalPayments = amount;
                }

                // Decides the wording of the empty payments tile: an invitation to finish setup,
                // or a plain note that nothing is due.
                if (this.Wedding.IsPaymentSetupComplete())
                {
                    this.NoPaymentsLabel = "No upcoming payments";
                }
                else
                {
                    this.NoPaymentsLabel = "Set Up Payments";
                }
            }

            // Awaited here because it reads the wedding person from the store before setting the
            // countdown.
            await CalculateDaysToWedding();

            // Placed after NextVendor is assigned, so a vendor type change this load forces a
            // fresh suggestion ad.
            SetupAdUnits();

            // Stops at the first conversation with unread items, so the worst case checks every
            // conversation; an empty list keeps the plain icon. The caller's sync flag is passed
            // on to the conversation store.
            bool showUnreadIndicatorInMenu = false;
            IEnumerable<Conversation> conversations = await this.StoreManager.ConversationStore.GetItemsAsync(sync);
            foreach (Conversation conversation in conversations)
            {
                if (await conversation.GetUnreadChatItemCountAsync() > 0)
                {
                    showUnreadIndicatorInMenu = true;
                    break;
                }
            }
            this.HamburgerIcon = showUnreadIndicatorInMenu ? "hamburger_icon_unread.png" : "hamburger_icon.png";

            this.AccountVerifyEmailText = "You signed up as " + Settings.Email + ". Please check your email and verify your email address.";
            // Both flags come from the same setting, one negated, so the reminder and the verified
            // state never agree.
            this.IsShowingVerifyEmailReminder = !Settings.IsEmailVerified;
            this.IsEmailVerified = Settings.IsEmailVerified;

            // The upgrade prompt follows Wedding.IsPaid on every load, so it hides again once the
            // wedding is paid.
            if (!this.Wedding.IsPaid)
            {
                this.IsShowingUpgradeToPremium = true;
            }
            else
            {
                this.IsShowingUpgradeToPremium = false;
            }

            WeddingPerson weddingPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
            // People who may not invite skip this block, so neither invite placement changes for
            // them.
            if (weddingPerson.IsWeddingOwnerOrCanInvite())
            {
                // With invitations left, the prompt goes to the first placement; with none left,
                // it moves to the second.
                if (this.Wedding.AvailableInvitations > 0)
                {
                    this.IsShowingInviteOthersToPlanLocationOnScreen1 = true;
                    this.IsShowingInviteOthersToPlanLocationOnScreen2 = false;
                }
                else
                {
                    this.IsShowingInviteOthersToPlanLocationOnScreen1 = false;
                    this.IsShowingInviteOthersToPlanLocationOnScreen2 = true;
                }
            }

            // check for pending invitation number
            var pendingInvites = await StoreManager.InvitationStore.GetPendingInvitesAsync();            
            // PendingInvitationDetailText is only rewritten when there is at least one invite;
            // with none it keeps its last text and only this flag changes.
            IsShowingPendingInvitations = pendingInvites.Count > 0;

            if (IsShowingPendingInvitations)
            {
                // Singular wording for exactly one invite, the count with plural wording
                // otherwise.
                if (pendingInvites.Count == 1)
                {
                    PendingInvitationDetailText = "1 pending invite"; 
                }
                else
                {
                    PendingInvitationDetailText = $"{pendingInvites.Count} pending invites";
                }
            }
        }

        /// <summary>
        /// Builds the countdown text and the elapsed fraction; it needs both StartDate and
        /// WeddingDate and leaves both properties unchanged if either is missing.
        /// </summary>
        private async Task CalculateDaysToWedding()
        {
            if (this.Wedding.StartDate.HasValue)
            {
                if (this.Wedding.WeddingDate.HasValue)
                {
                    DateTimeOffset start = this.Wedding.StartDate.Value;
                    DateTimeOffset end = this.Wedding.WeddingDate.Value;

                    // DateTime.Today is converted to a DateTimeOffset with the local offset, and
                    // TimeSpan.Days drops partial days, so a gap of 2.9 days counts as 2.
                    int totalDaysToWedding = (end - start).Days;
                    int daysToWedding = (end - DateTime.Today).Days;

                    // True for one day before and for one day after, so each side can use the
                    // singular wording.
                    bool isSingleDay = Math.Abs(daysToWedding) == 1;

                    WeddingPerson wp = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);

                    // Members of the couple see "your wedding"; everyone else sees "the wedding".
                    string whoseWedding = "the";
                    if (wp.IsInWeddingCouple())
                    {
                        whoseWedding = "your";
                    }

                    if (daysToWedding > 0)
                    {
                        if (isSingleDay)
                        {
                            DaysUntilWedding = "1 day until " + whoseWedding + " wedding!";
                        }
                        else
                        {
                            DaysUntilWedding = $"{daysToWedding} days until {whoseWedding} wedding!";
                        }

                        // Example: planning started 100 days before the wedding with 25 days left,
                        // giving (100 - 25) / 100 = 0.75. If today is still before StartDate,
                        // daysToWedding exceeds the total, the fraction is negative, and the floor
                        // lifts it to 0.03.
                        float percentDaysPassed = ((float)totalDaysToWedding - daysToWedding) / totalDaysToWedding;
                        PercentDaysPassed = percentDaysPassed < 0.03f ? 0.03f : percentDaysPassed;
                    }
                    else if (daysToWedding == 0)
                    {
                        // The wedding day itself shows a full bar.
                        DaysUntilWedding = "Happy Wedding Day!";
                        PercentDaysPassed = 1;
                    }
                    else
                    {
                        // After the wedding, the bar stays full and the text counts days since,
                        // made positive.
                        PercentDaysPassed = 1;

                        if (isSingleDay)
                        {
                            DaysUntilWedding = "1 day since " + whoseWedding + " wedding!";
                        }
                        else
                        {
                            daysToWedding = Math.Abs(daysToWedding);
                            DaysUntilWedding = $"{daysToWedding} days since {whoseWedding} wedding!";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read from Settings on every get and never raises a change, so bindings see a new value
        /// only when they read the property again.
        /// </summary>
        public bool IsPaymentsVisible
        {
            get => Settings.CanAccessPayments;
        }

        private Color nextTaskBackgroundColor;
        public Color NextTaskBackgroundColor
        {
            get => this.nextTaskBackgroundColor;
            set => SetProperty(ref this.nextTaskBackgroundColor, value);
        }


        private Color lastTaskBackgroundColor;
        public Color LastTaskBackgroundColor
        {
            get => this.lastTaskBackgroundColor;
            set => SetProperty(ref this.lastTaskBackgroundColor, value);
        }


        private Model.Task nextTask;
        public Model.Task NextTask
        {
            get => this.nextTask;
            // Tasks equal by id, so SetProperty would keep the copy read before; a reload must replace it.
            set { this.nextTask = value; OnPropertyChanged(); }
        }

        private bool hasNextTask;
        public bool HasNextTask
        {
            get => this.hasNextTask;
            set => SetProperty(ref this.hasNextTask, value);
        }

        private Model.Task lastTask;
        public Model.Task LastTask
        {
            get => this.lastTask;
            // Assigned like NextTask, always raising a change, for the reason given there.
            set { this.lastTask = value; OnPropertyChanged(); }
        }

        private string lastTaskCompletedString = "";
        public string LastTaskCompletedString
        {
            get => this.lastTaskCompletedString;
            set => SetProperty(ref this.lastTaskCompletedString, value);
        }

        private bool hasLastTask;
        public bool HasLastTask
        {
            get => this.hasLastTask;
            set => SetProperty(ref this.hasLastTask, value);
        }

        private Model.Payment nextPayment;
        public Model.Payment NextPayment
        {
            get => this.nextPayment;
            set => SetProperty(ref this.nextPayment, value);
        }

        private bool hasNextPayment;
        public bool HasNextPayment
        {
            get => this.hasNextPayment;
            set => SetProperty(ref this.hasNextPayment, value);
        }

        private Model.Payment lastPayment;
        public Model.Payment LastPayment
        {
            get => this.lastPayment;
            set => SetProperty(ref this.lastPayment, value);
        }

        private bool hasLastPayment;
        public bool HasLastPayment
        {
            get => this.hasLastPayment;
            set => SetProperty(ref this.hasLastPayment, value);
        }

        private string lastPaymentCompletedString = "";
        public string LastPaymentCompletedString
        {
            get => this.lastPaymentCompletedString;
            set => SetProperty(ref this.lastPaymentCompletedString, value);
        }


        private Model.Vendor nextVendor;
        public Model.Vendor NextVendor
        {
            get => this.nextVendor;
            // Compares only VendorTypeId, through the static Equals, so null on either side works:
            // from no vendor to a vendor, or a change of type, resets the ad throttle so the
            // suggestion unit reloads for the new type. Two vendors of the same type, or null to
            // null, keep the throttle.
            set
            {
                if (!Equals(value?.VendorTypeId, this.nextVendor?.VendorTypeId))
                {
                    NextReloadAds = DateTime.UtcNow;
                }
                SetProperty(ref this.nextVendor, value);
            }
        }

        /// <summary>
        /// A plain field with no change notification; it only feeds the two derived flags in
        /// LoadPageAsync.
        /// </summary>
        private bool hasNextVendor;

        private bool hasNextVendorNoSearch;
        public bool HasNextVendorNoSearch
        {
            get => this.hasNextVendorNoSearch;
            set => SetProperty(ref this.hasNextVendorNoSearch, value);
        }

        private string searchForVendor = "";
        public string SearchForVendor
        {
            get => this.searchForVendor;
            set => SetProperty(ref this.searchForVendor, value);
        }

        private string findVendor = "";
        public string FindVendor
        {
            get => this.findVendor;
            set => SetProperty(ref this.findVendor, value);
        }

        private Color nextVendorBackgroundColor;
        public Color NextVendorBackgroundColor
        {
            get => this.nextVendorBackgroundColor;
            set => SetProperty(ref this.nextVendorBackgroundColor, value);
        }

        private Color nextVendorSearchBackgroundColor;
        public Color NextVendorSearchBackgroundColor
        {
            get => this.nextVendorSearchBackgroundColor;
            set => SetProperty(ref this.nextVendorSearchBackgroundColor, value);
        }

        private Color noPaymentsBackgroundColor;
        public Color NoPaymentsBackgroundColor
        {
            get => this.noPaymentsBackgroundColor;
            set => SetProperty(ref this.noPaymentsBackgroundColor, value);
        }

        private Color lastPaymentBackgroundColor;
        public Color LastPaymentBackgroundColor
        {
            get => this.lastPaymentBackgroundColor;
            set => SetProperty(ref this.lastPaymentBackgroundColor, value);
        }

        private Color nextPaymentBackgroundColor;
        public Color NextPaymentBackgroundColor
        {
            get => this.nextPaymentBackgroundColor;
            set => SetProperty(ref this.nextPaymentBackgroundColor, value);
        }

        private Color recentActivityBackgroundColor;
        public Color RecentActivityBackgroundColor
        {
            get => this.recentActivityBackgroundColor;
            set => SetProperty(ref this.recentActivityBackgroundColor, value);
        }

        private Color allVendorSearchBackgroundColor;
        public Color AllVendorSearchBackgroundColor
        {
            get => this.allVendorSearchBackgroundColor;
            set => SetProperty(ref this.allVendorSearchBackgroundColor, value);
        }

        private Color premiumBackgroundColor;
        public Color PremiumBackgroundColor
        {
            get => this.premiumBackgroundColor;
            set => SetProperty(ref this.premiumBackgroundColor, value);
        }

        private Color teamInviteBackgroundColor;
        public Color TeamInviteBackgroundColor
        {
            get => this.teamInviteBackgroundColor;
            set => SetProperty(ref this.teamInviteBackgroundColor, value);
        }

        private Color teamInviteLocation2BackgroundColor;
        public Color TeamInviteLocation2BackgroundColor
        {
            get => this.teamInviteLocation2BackgroundColor;
            set => SetProperty(ref this.teamInviteLocation2BackgroundColor, value);
        }

        private ICommand showMoreCommand;
        /// <summary>
        /// Each command is built on first access and cached in its field; the handler awaits the
        /// async method so its errors surface within the lambda.
        /// </summary>
        public ICommand ShowMoreCommand => this.showMoreCommand ?? (this.showMoreCommand = new Command(async () => await ShowMoreAsync()));

        private async Task ShowMoreAsync()
        {
            // Opened modally inside its own navigation page, not pushed on the home stack.
            WHNavigationPage page = new WHNavigationPage(new MorePage());
            await NavigationService.PushModalAsync(this.Navigation, page);
        }

        private ICommand showAccountEditCommand;
        public ICommand ShowAccountEditCommand => this.showAccountEditCommand ?? (this.showAccountEditCommand = new Command(async () => await ShowAccountEditAsync()));

        private async Task ShowAccountEditAsync()
        {
            // Asks the edit page to focus the email field first.
            AccountChangeInfoPage accountEditPage = new AccountChangeInfoPage { IsEmailFirstFocus = true };
            await NavigationService.PushAsync(this.Navigation, accountEditPage);
        }

        private ICommand showPaymentsTabCommand;
        public ICommand ShowPaymentsTabCommand => this.showPaymentsTabCommand ?? (this.showPaymentsTabCommand = new Command(async () => await ShowPaymentsTabAsync()));
        private async Task ShowPaymentsTabAsync()
        {
            // Highlight, wait 250 ms, then send show_payments_tab and restore the colour; the
            // message name must match whatever subscribes to it.
            this.NoPaymentsBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            await Task.Delay(250);
            MessagingService.Current.SendMessage("show_payments_tab");
            this.NoPaymentsBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showNextPaymentCommand;
        public ICommand ShowNextPaymentCommand => this.showNextPaymentCommand ?? (this.showNextPaymentCommand = new Command(async () => await ShowNextPaymentAsync()));

        private async Task ShowNextPaymentAsync()
        {
            // The highlight stays until PushAsync completes, then the tile returns to its
            // unselected colour.
            this.NextPaymentBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            PaymentDetailPage page = new PaymentDetailPage() { Payment = this.NextPayment };
            await NavigationService.PushAsync(this.Navigation, page);
            this.NextPaymentBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showLastPaymentCommand;
        public ICommand ShowLastPaymentCommand => this.showLastPaymentCommand ?? (this.showLastPaymentCommand = new Command(async () => await ShowLastPaymentAsync()));

        private async Task ShowLastPaymentAsync()
        {
            this.LastPaymentBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            // Opens the detail page for whatever LastPayment holds at the time of the tap.
            PaymentDetailPage page = new PaymentDetailPage() { Payment = this.LastPayment };
            await NavigationService.PushAsync(this.Navigation, page);
            this.LastPaymentBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showRecentActivityCommand;
        public ICommand ShowRecentActivityCommand => this.showRecentActivityCommand ?? (this.showRecentActivityCommand = new Command(async () => await ShowRecentActivityAsync()));

        private async Task ShowRecentActivityAsync()
        {
            // Highlights first, then checks verification; the early-return path restores the
            // colour itself because it skips the restore at the end.
            this.RecentActivityBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];

            if (!Settings.IsEmailVerified)
            {
                string message = "Please verify your email to view recent activity.";
                // Sent under the message key with an alert payload: empty title, the text above
                // and one OK button.
                MessagingService.Current.SendMessage<MessagingServiceAlert>("message", new MessagingServiceAlert
                {
                    Title = "",
                    Message = message,
                    Cancel = "OK"
                });

                this.RecentActivityBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
                return;
            }

            Xamarin.Forms.Page page = new ActivityListPage();
            await NavigationService.PushAsync(this.Navigation, page);
            this.RecentActivityBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showNextTaskCommand;
        public ICommand ShowNextTaskCommand => this.showNextTaskCommand ?? (this.showNextTaskCommand = new Command(async () => await ShowNextTaskAsync()));

        private async Task ShowNextTaskAsync()
        {
            this.NextTaskBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            // Passes the current NextTask object, which LoadPageAsync replaces on every load.
            Xamarin.Forms.Page page = new TaskDetailPage { Task = this.NextTask };
            await NavigationService.PushAsync(this.Navigation, page);
            this.NextTaskBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }


        private ICommand showLastTaskCommand;
        public ICommand ShowLastTaskCommand => this.showLastTaskCommand ?? (this.showLastTaskCommand = new Command(async () => await ShowLastTaskAsync()));

        private async Task ShowLastTaskAsync()
        {
            this.LastTaskBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            Xamarin.Forms.Page page = new TaskDetailPage { Task = this.LastTask };
            await NavigationService.PushAsync(this.Navigation, page);
            this.LastTaskBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }


        private ICommand showNextVendorCommand;
        public ICommand ShowNextVendorCommand => this.showNextVendorCommand ?? (this.showNextVendorCommand = new Command(async () => await ShowNextVendorAsync()));

        private async Task ShowNextVendorAsync()
        {
            this.NextVendorBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            // The detail page gets NextVendor as loaded by the most recent LoadPageAsync.
            Xamarin.Forms.Page page = new VendorDetailPage { Vendor = this.NextVendor };
            await NavigationService.PushAsync(this.Navigation, page);
            this.NextVendorBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }


        private ICommand showSearchAllVendorsCommand;
        public ICommand ShowSearchAllVendorsCommand => this.showSearchAllVendorsCommand ?? (this.showSearchAllVendorsCommand = new Command(async () => await ShowSearchAllVendorsAsync()));

        private async Task ShowSearchAllVendorsAsync()
        {
            this.AllVendorSearchBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            // Same highlight, delay and message pattern as the payments tab, with a different
            // message name.
            await Task.Delay(250);
            MessagingService.Current.SendMessage("show_search_all_vendors_tab");
            this.AllVendorSearchBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showVendorSearchCommand;
        public ICommand ShowVendorSearchCommand => this.showVendorSearchCommand ?? (this.showVendorSearchCommand = new Command(async () => await ShowVendorSearchAsync()));

        private async Task ShowVendorSearchAsync()
        {
            // Checked before the highlight, so when offline the tile is never coloured and nothing
            // is pushed.
            if (!IsNetworkConnected("Please connect to the Internet to continue."))
            {
                return;
            }

            this.NextVendorSearchBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            Xamarin.Forms.Page page = new VendorSearchPage { Vendor = this.NextVendor };
            await NavigationService.PushAsync(this.Navigation, page);
            this.NextVendorSearchBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showPremiumPageCommand;
        public ICommand ShowPremiumPageCommand => this.showPremiumPageCommand ?? (this.showPremiumPageCommand = new Command(async () => await ShowPremiumPageAsync()));

        private async Task ShowPremiumPageAsync()
        {
            // Like the vendor search: no highlight or navigation without a connection.
            if (!IsNetworkConnected("Please connect to the Internet to continue."))
            {
                return;
            }

            this.PremiumBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            Xamarin.Forms.Page page = new PremiumPage();
            await NavigationService.PushAsync(this.Navigation, page);
            this.PremiumBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand showTeamInvitePageCommand;
        /// <summary>
        /// The command parameter names which invite placement was tapped.
        /// </summary>
        public ICommand ShowTeamInvitePageCommand => this.showTeamInvitePageCommand ?? (this.showTeamInvitePageCommand = new Command<string>(async (string location) => await ShowTeamInvitePageAsync(location)));

        private async Task ShowTeamInvitePageAsync(string location)
        {         
            // "1" and "2" pick which tile is highlighted; any other value highlights none yet
            // still opens the page, and both colours are reset afterwards.
            if (string.Equals(location, "1")) {
                this.TeamInviteBackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            } else if (string.Equals(location, "2")) {
                this.TeamInviteLocation2BackgroundColor = (Color)Application.Current.Resources["SelectedItemBackground"];
            }

            TeamInvitePage page = new TeamInvitePage();                        
            await NavigationService.PushAsync(this.Navigation, page);
            this.TeamInviteBackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
            this.TeamInviteLocation2BackgroundColor = (Color)Application.Current.Resources["UnselectedItemBackground"];
        }

        private ICommand addSomethingCommand;
        public ICommand AddSomethingCommand => this.addSomethingCommand ?? (this.addSomethingCommand = new Command(async () => await ShowAddSelectAsync()));

        /// <summary>
        /// Offers Task, Vendor and Guest always, and Payment only when the person may access
        /// payments and payment setup is complete. The reply is matched against the same literals,
        /// so renaming an option means changing both places. A null reply means cancel. Task and
        /// Vendor open their own page modally; Payment and Guest hand off to static helpers that
        /// receive this page's navigation.
        /// </summary>
        async Task ShowAddSelectAsync()
        {
            WeddingPerson wp = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
            string message = "What would you like to add?";

            List<string> itemList = new List<string>();
            itemList.Add("Task");
            itemList.Add("Vendor");
            if (wp.IsWeddingOwnerOrCanAccessPayments() && this.Wedding.IsPaymentSetupComplete())
            {
                itemList.Add("Payment");
            }
            itemList.Add("Guest");

            string[] items = itemList.ToArray();

            MessagingService.Current.SendMessage("choice", new MessagingServiceChoice
            {
                Title = message,
                Cancel = "Cancel",
                Items = items,
                OnCompleted = async (result) =>
                {
                    Xamarin.Forms.Page newPage = null;

                    if (result == null)
                    {
                        return;
                    }

                    if (result.Equals("Task"))
                    {
                        newPage = new AddTaskPage();
                    }
                    else if (result.Equals("Vendor"))
                    {
                        newPage = new VendorTypeListPage();
                    }
                    else if (result.Equals("Payment"))
                    {
                        await PaymentListViewModel.AddNewPayment(this.Navigation);
                    }
                    else if (result.Equals("Guest"))
                    {
                        await GuestPartyListViewModel.ShowAddPartyPrompt(this.Navigation);
                    }

                    // new item to be added...
                    if (newPage != null)
                    {
                        WHNavigationPage page = new WHNavigationPage(newPage);
                        await NavigationService.PushModalAsync(this.Navigation, page);
                    }
                }
            });
        }



        /// <summary>
        /// Forwards the impression for the given unit id to the ad loader.
        /// </summary>
        public void RecordImpression(string adUnitId)
        {
            this.adLoaderService.RecordImpression(adUnitId);
        }

        /// <summary>
        /// Sends loaded content to the right unit by its id; ids not listed here are ignored. For
        /// the home unit, the content's Position picks one of the top, middle or bottom flags, and
        /// visible false clears all three. The suggestion unit has a single visibility flag.
        /// </summary>
        public void ShowAdUnit(bool visible, AdContent adContent)
        {
            if (object.Equals(adContent.AdUnitId, "/YOUR_NETWORK_CODE/HomeNativeAdUnit"))
            {
                HomeDfpAdContent = adContent;
                IsDfpAdUnitInTopPosition = visible && object.Equals(homeDfpAdContent?.Position, "top");
                IsDfpAdUnitInMiddlePosition = visible && object.Equals(homeDfpAdContent?.Position, "middle");
                IsDfpAdUnitInBottomPosition = visible && object.Equals(homeDfpAdContent?.Position, "bottom");
            }
            else if (object.Equals(adContent.AdUnitId, "/YOUR_NETWORK_CODE/HomeSuggestionNativeAdUnit"))
            {
                SuggestedVendorAdContent = adContent;
                IsSuggestedVendorVisible = visible;
            }
        }

        /// <summary>
        /// Looks up the business by its lookup id; if nothing is found, no page opens. The detail
        /// page also gets NextVendor, and it is pushed straight through Navigation instead of
        /// NavigationService.
        /// </summary>
        public async void DisplayBusiness(string businessLookupId)
        {
            var businessManager = DependencyService.Get<IBusinessService>();
            BusinessInfo business = await businessManager.GetBusiness(businessLookupId);

            if (business != null)
            {
                var detailPage = new BusinessDetailPage()
                {
                    Vendor = this.NextVendor,
                    Business = business,
                };

                await Navigation.PushAsync(detailPage);
            }
        }


        private bool isVendorSearchVisible;
        /// <summary>
        /// Result of the config service query made on each load.
        /// </summary>
        public bool IsVendorSearchVisible
        {
            get => this.isVendorSearchVisible;
            set => SetProperty(ref this.isVendorSearchVisible, value);
        }

        private bool isNextVendorSearchVisible;
        public bool IsNextVendorSearchVisible
        {
            get => this.isNextVendorSearchVisible;
            set => SetProperty(ref this.isNextVendorSearchVisible, value);
        }

        private bool isSuggestedVendorVisible;
        /// <summary>
        /// Switched only by ShowAdUnit for the suggestion unit.
        /// </summary>
        public bool IsSuggestedVendorVisible
        {
            get => this.isSuggestedVendorVisible;
            set => SetProperty(ref this.isSuggestedVendorVisible, value);
        }

        private bool isDfpAdUnitInTopPosition;
        /// <summary>
        /// At most one of the three position flags is true, since the position string equals at
        /// most one of them.
        /// </summary>
        public bool IsDfpAdUnitInTopPosition
        {
            get => this.isDfpAdUnitInTopPosition;
            set => SetProperty(ref this.isDfpAdUnitInTopPosition, value);
        }

        private bool isDfpAdUnitInMiddlePosition;
        public bool IsDfpAdUnitInMiddlePosition
        {
            get => this.isDfpAdUnitInMiddlePosition;
            set => SetProperty(ref this.isDfpAdUnitInMiddlePosition, value);
        }

        private bool isDfpAdUnitInBottomPosition;
        public bool IsDfpAdUnitInBottomPosition
        {
            get => this.isDfpAdUnitInBottomPosition;
            set => SetProperty(ref this.isDfpAdUnitInBottomPosition, value);
        }

       
        private AdContent homeDfpAdContent;
        /// <summary>
        /// Last content delivered for the home unit; it is kept even when that unit is hidden.
        /// </summary>
        public AdContent HomeDfpAdContent
        {
            get => this.homeDfpAdContent;
            set => SetProperty(ref this.homeDfpAdContent, value);
        }


        private AdContent suggestedVendorAdContent;
        public AdContent SuggestedVendorAdContent
        {
            get => this.suggestedVendorAdContent;
            set => SetProperty(ref this.suggestedVendorAdContent, value);
        }
    }
}

/*
 * Keeps an offline SQLite sync store for the Azure mobile client and exposes one data store per
 * entity, each resolved lazily through the Xamarin.Forms DependencyService. InitializeAsync
 * defines the tables and initializes the sync context. The push, sync and drop operations call it
 * first when IsInitialized is false. SyncAllAsync syncs the entity stores and, only if all
 * succeed, may run a sanity check that posts local counts to the server's "sanitycheck" API. The
 * session hooks and the check's outcome share state through Settings, which tells a later session
 * whether to check again and with which attempt number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.SQLiteStore;
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Plugin.Connectivity;
using ModelTask = ValviRa.Model.Task;
using Task = System.Threading.Tasks.Task;
using ValviRa.Helpers;
using System.Reflection;
using Newtonsoft.Json;
using System.Threading;

[assembly: Dependency(typeof(ValviRa.Services.StoreManager))]
namespace ValviRa.Services
{
    [Preserve(AllMembers = true)]

    public class StoreManager : IStoreManager
    {

        const string path = "syncstore.db";

        /// <summary>
        /// Each field below pairs with a property that fetches the implementation from
        /// DependencyService on first use and caches it. If the lookup gives null, the next access
        /// tries again.
        /// </summary>
        ILogService logService;
        ILogService LogService => logService ?? (logService = DependencyService.Get<ILogService>());

        IWeddingStore weddingStore;
        public IWeddingStore WeddingStore =>
            weddingStore ?? (weddingStore = DependencyService.Get<IWeddingStore>());

        IWeddingPersonStore weddingPersonStore;
        public IWeddingPersonStore WeddingPersonStore =>
            weddingPersonStore ?? (weddingPersonStore = DependencyService.Get<IWeddingPersonStore>());

        ITaskStore taskStore;
        public ITaskStore TaskStore =>
            taskStore ?? (taskStore = DependencyService.Get<ITaskStore>());

        IActivityStore activityStore;
        public IActivityStore ActivityStore =>
            activityStore ?? (activityStore = DependencyService.Get<IActivityStore>());

        IBusinessLookupEventLogStore businessLookupEventLogStore;
        public IBusinessLookupEventLogStore BusinessLookupEventLogStore =>
            businessLookupEventLogStore ?? (businessLookupEventLogStore = DependencyService.Get<IBusinessLookupEventLogStore>());

        ICategoryStore categoryStore;
        ICategoryStore CategoryStore =>
            categoryStore ?? (categoryStore = DependencyService.Get<ICategoryStore>());

        IGuestEventStore guestEventStore;
        public IGuestEventStore GuestEventStore =>
            guestEventStore ?? (guestEventStore = DependencyService.Get<IGuestEventStore>());

        IGuestPartyPersonStore guestPartyPersonStore;
        public IGuestPartyPersonStore GuestPartyPersonStore =>
            guestPartyPersonStore ?? (guestPartyPersonStore = DependencyService.Get<IGuestPartyPersonStore>());

        IGuestFoodOptionStore guestFoodOptionStore;
        public IGuestFoodOptionStore GuestFoodOptionStore =>
            guestFoodOptionStore ?? (guestFoodOptionStore = DependencyService.Get<IGuestFoodOptionStore>());

        IGuestGroupStore guestGroupStore;
        public IGuestGroupStore GuestGroupStore =>
            guestGroupStore ?? (guestGroupStore = DependencyService.Get<IGuestGroupStore>());

        IGuestPartyStore guestPartyStore;
        public IGuestPartyStore GuestPartyStore =>
            guestPartyStore ?? (guestPartyStore = DependencyService.Get<IGuestPartyStore>());

        IGuestPersonStore guestPersonStore;
        public IGuestPersonStore GuestPersonStore =>
            guestPersonStore ?? (guestPersonStore = DependencyService.Get<IGuestPersonStore>());

        IInvitationStore invitationStore;
        public IInvitationStore InvitationStore =>
            invitationStore ?? (invitationStore = DependencyService.Get<IInvitationStore>());

        INoteStore noteStore;
        public INoteStore NoteStore =>
            noteStore ?? (noteStore = DependencyService.Get<INoteStore>());

        IPaymentStore paymentStore;
        public IPaymentStore PaymentStore =>
            paymentStore ?? (paymentStore = DependencyService.Get<IPaymentStore>());

        IRoleStore roleStore;
        public IRoleStore RoleStore =>
            roleStore ?? (roleStore = DependencyService.Get<IRoleStore>());

        IVendorStore vendorStore;
        public IVendorStore VendorStore =>
            vendorStore ?? (vendorStore = DependencyService.Get<IVendorStore>());

        IVendorTypeStore vendorTypeStore;
        public IVendorTypeStore VendorTypeStore =>
            vendorTypeStore ?? (vendorTypeStore = DependencyService.Get<IVendorTypeStore>());

        IConversationStore conversationStore;
        public IConversationStore ConversationStore =>
            conversationStore ?? (conversationStore = DependencyService.Get<IConversationStore>());

        IChatItemStore chatItemStore;
        public IChatItemStore ChatItemStore =>
            chatItemStore ?? (chatItemStore = DependencyService.Get<IChatItemStore>());

        IAccountConversationStore accountConversationStore;
        public IAccountConversationStore AccountConversationStore =>
            accountConversationStore ?? (accountConversationStore = DependencyService.Get<IAccountConversationStore>());

        /// <summary>
        /// Sends pending local changes to the server only when a connection is reported, then drops
        /// the BusinessLookupEventLog table.
        /// </summary>
        public async Task PushAsync()
        {
            
            if (!IsInitialized)
            {
                await InitializeAsync();
            }

            // An exception from the push skips the drop. Any exception from either step is caught
            // here, so the returned task completes whether or not anything was sent.
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    await MobileService.MobileServiceClient.SyncContext.PushAsync().ConfigureAwait(false);
                    await BusinessLookupEventLogStore.DropTableAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds a store by name through reflection, so a type of "Vendor" reads the VendorStore
        /// property. Returns false when no property with that name is found, when the store does
        /// not implement ISyncingStore, or when its sync reports failure.
        /// </summary>
        public async Task<bool> SyncStoreAsync(string type)
        {
            string storeName = type + "Store";
            var store = this.GetType().GetRuntimeProperty(storeName)?.GetValue(this);

            var syncStore = store as ISyncingStore;

            if (syncStore != null)
            {
                if (await syncStore.SyncAsync())
                    return true;
            }

            return false;

        }

        const string SanityCheckTypeEndSession = "endSession";
        const string SanityCheckTypeStartSession = "startSession";

        const string SanityDidNotCompleteLastSession = "Sanity did not complete at end of last session";
        const string SanityNotNeededBecauseNoWedding = "No Wedding loaded, sanity did not run at end of last session";

        /// <summary>
        /// Returns false at once, without initializing, when no wedding id or auth token is stored.
        /// </summary>
        public async Task<bool> SyncAllAsync(bool force = false)
        {
            if (String.IsNullOrEmpty(Settings.WeddingId) || String.IsNullOrEmpty(Settings.AuthToken))
            {
                return false;
            }

            if (!IsInitialized)
            {
                await InitializeAsync();
            }

            // The list initializer awaits each store's sync in turn before All runs, so a failing
            // store does not stop the later ones. The result is true only if every sync returned
            // true.
            var overallSuccess = new List<bool>
            {
                await WeddingStore.SyncAsync(force),
                await WeddingPersonStore.SyncAsync(force),
                await TaskStore.SyncAsync(force),
                await CategoryStore.SyncAsync(force),
                await VendorStore.SyncAsync(force),
                await VendorTypeStore.SyncAsync(force),
                await NoteStore.SyncAsync(force),
                await PaymentStore.SyncAsync(force),
                await ConversationStore.SyncAsync(force),
                await ChatItemStore.SyncAsync(force),
                await AccountConversationStore.SyncAsync(force),
                await InvitationStore.SyncAsync(force),
                await RoleStore.SyncAsync(force),
                await ActivityStore.SyncAsync(force),
                await GuestEventStore.SyncAsync(force),
                await GuestPartyPersonStore.SyncAsync(force),
                await GuestFoodOptionStore.SyncAsync(force),
                await GuestGroupStore.SyncAsync(force),
                await GuestPartyStore.SyncAsync(force),
                await GuestPersonStore.SyncAsync(force),
            }.All(x => x);

            // A sanity check can follow only a fully successful sync, and SanityCheckIfNeededAsync
            // further requires Settings.SanityCheckNeeded and a connection.
            if (overallSuccess)
            {
                await SanityCheckIfNeededAsync();
            }

            return overallSuccess;
        }

        public async Task DropEverythingAsync()
        {
            if (!IsInitialized)
            {
                await InitializeAsync();
            }

            // Tables are dropped one store at a time. An exception from any drop leaves the later
            // tables and initTask as they were.
            await WeddingStore.DropTableAsync();
            await WeddingPersonStore.DropTableAsync();
            await TaskStore.DropTableAsync();
            await CategoryStore.DropTableAsync();
            await InvitationStore.DropTableAsync();
            await VendorTypeStore.DropTableAsync();
            await VendorStore.DropTableAsync();
            await NoteStore.DropTableAsync();
            await PaymentStore.DropTableAsync();
            await ConversationStore.DropTableAsync();
            await ChatItemStore.DropTableAsync();
            await AccountConversationStore.DropTableAsync();
            await ActivityStore.DropTableAsync();
            await GuestEventStore.DropTableAsync();
            await GuestPartyPersonStore.DropTableAsync();
            await GuestFoodOptionStore.DropTableAsync();
            await GuestGroupStore.DropTableAsync();
            await GuestPartyStore.DropTableAsync();
            await GuestPersonStore.DropTableAsync();
            await RoleStore.DropTableAsync();

            // Forgetting the initialization makes the next call to InitializeAsync define the tables again.
            MobileService.InitUser();
            initTask = null;
        }

        /// <summary>The sync context's initialization, once started; null until then or after it failed.</summary>
        Task initTask;

        /// <summary>
        /// True from the moment initialization starts, before it finishes. InitializeAsync awaits
        /// the pending task, but callers that test only this flag skip calling it.
        /// </summary>
        public bool IsInitialized => initTask != null;

        static readonly object locker = new object();

        /// <summary>
        /// The initialization is started inside the lock, so only one caller defines the tables. A concurrent
        /// caller waits for the same sync context initialization to finish.
        /// </summary>
        public async Task InitializeAsync()
        {
            Task pending;
            lock (locker)
            {
                if (IsInitialized)
                {
                    pending = initTask;
                }
                else
                {
                    // A repeat call in this process never builds a second store unless the earlier
                    // initialization failed.
                    var store = new MobileServiceSQLiteStore(path);
                    store.DefineTable<Wedding>();
                    store.DefineTable<WeddingPerson>();
                    store.DefineTable<ModelTask>();
                    store.DefineTable<Vendor>();
                    store.DefineTable<VendorType>();
                    store.DefineTable<Category>();
                    store.DefineTable<Invitation>();
                    store.DefineTable<Note>();
                    store.DefineTable<Payment>();
                    store.DefineTable<Conversation>();
                    store.DefineTable<ChatItem>();
                    store.DefineTable<AccountConversation>();
                    store.DefineTable<Role>();
                    store.DefineTable<Activity>();
                    store.DefineTable<GuestEvent>();
                    store.DefineTable<GuestPartyPerson>();
                    store.DefineTable<GuestFoodOption>();
                    store.DefineTable<GuestGroup>();
                    store.DefineTable<GuestParty>();
                    store.DefineTable<GuestPerson>();
                    store.DefineTable<BusinessLookupEventLog>();
                    // Assigning initTask inside the lock means a caller arriving before this task
                    // finishes takes the branch above and awaits the same task.
                    pending = initTask = MobileService.MobileServiceClient.SyncContext.InitializeAsync(store, new SyncHandler());
                }
            }

            // Awaited outside the lock because a lock body cannot contain an await.
            try
            {
                await pending.ConfigureAwait(false);
            }
            catch
            {
                lock (locker)
                {
                    // Clearing only when initTask still holds the failed task keeps a newer
                    // attempt, started after an earlier reset, from being discarded. Once it is
                    // null, the next call builds a fresh store.
                    if (initTask == pending)
                    {
                        initTask = null;
                    }
                }
                // Every caller awaiting the failed initialization receives the original exception.
                throw;
            }
        }

        /// <summary>
        /// Marks the coming check as the end-of-session kind with attempt number 1 (count 0 plus
        /// one). The status is set to the "did not complete" text in advance, so if no result
        /// overwrites it, the next session's LogAtStartOfSession reports that no result came back.
        /// </summary>
        public void PrepareForSanityCheckAtEndOfSession()
        {
            Settings.SanityCheckNeeded = true;
            Settings.SanityCheckType = SanityCheckTypeEndSession;
            Settings.SanityCheckEndSessionStatus = SanityDidNotCompleteLastSession;
            Settings.SanityCheckCount = 0;
        }

        /// <summary>
        /// With no wedding loaded, no check is pending, and the next session's start reads that
        /// sanity did not run.
        /// </summary>
        public void EndSessionWithoutWedding()
            {
            Settings.SanityCheckNeeded = false;
            Settings.SanityCheckType = null;
            Settings.SanityCheckEndSessionStatus = SanityNotNeededBecauseNoWedding;
            Settings.SanityCheckCount = 0;
        }

        /// <summary>
        /// Switches any pending check to the start-session kind and resets the attempt count, so a
        /// check carried over from a failed end-of-session run starts again at number 1.
        /// </summary>
        public void LogAtStartOfSession()
        {
            Settings.SanityCheckType = SanityCheckTypeStartSession;
            Settings.SanityCheckCount = 0;

            var lastClosedStatus = Settings.SanityCheckEndSessionStatus;
            if (lastClosedStatus == null)
            {
                lastClosedStatus = "No previous session";
            }

            var sanityCheckNeeded = Settings.SanityCheckNeeded;
            var whatThisSessionHasToDo = "Sanity check not needed";
            // Needed together with the "did not complete" status means the last check gave no
            // result. Needed with any other status, such as "Sanity check 1 failed at end of last
            // session", is read as a failure.
            if (sanityCheckNeeded)
            {
                if (Equals(lastClosedStatus, SanityDidNotCompleteLastSession))
                {
                    whatThisSessionHasToDo = "Running sanity due to no result from last session";
                }
                else
                {
                    whatThisSessionHasToDo = "Running sanity due to failure from last session";
                }
            }

            var messageForLog = $"{lastClosedStatus}. {whatThisSessionHasToDo}";

            // This status stands until an end-of-session hook or an end-of-session check
            // overwrites it, so a session that closes without either is reported this way at the
            // next start.
            Settings.SanityCheckEndSessionStatus = "Last session did not end cleanly, and sanity did not run";
        }

        public async Task SanityCheckIfNeededAsync()
        {
            if (Settings.SanityCheckNeeded)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    await PerformSanityCheckAsync();
                }
            }
        }

        /// <summary>
        /// Gathers local counts for the current wedding, sends them to the server, classifies the
        /// answer and updates Settings. A failed start-session check can lead back here through
        /// SyncAllAsync.
        /// </summary>
        async Task PerformSanityCheckAsync()
        {
            var wedding = await WeddingStore.GetItemAsync(Settings.WeddingId);

            var numUncompletedTasks = await TaskStore.GetIncompleteTaskCountAsync();
            var numCompletedTasks = await TaskStore.GetCompleteTaskCountAsync();
            var numNonStubVendors = await VendorStore.GetNonStubVendorCountAsync();
            var numStubVendors = await VendorStore.GetStubVendorCountAsync();
            var notes = await NoteStore.GetItemsAsync();
            // Notes are counted by loading every note, while the task, vendor and payment counts
            // come from dedicated store queries.
            var numNotes = notes.Count();
            // Null when the wedding with the stored id is not found locally.
            var weddingDate = wedding?.WeddingDate;
            var deviceId = Settings.DeviceId;
            var sanityCheckCount = Settings.SanityCheckCount;
            // The attempt number comes from the stored count. After one failed start-session
            // check, the count is 1, so this run is number 2.
            var sanityCheckNumber = sanityCheckCount + 1;

            string description = "";

            // End-of-session checks always use the same description, whatever their number.
            // Start-session checks numbered above 3 keep the empty description.
            if (Equals(Settings.SanityCheckType, SanityCheckTypeEndSession))
            {
                description = "End Session Sanity Check";
            }
            else if (sanityCheckNumber == 1)
            {
                description = "Start Session Sanity Check Because Last End of Session Sanity Check Failed";
            }
            else if (sanityCheckNumber == 2)
            {
                description = "Start Session Sanity Check B Because Start Session Sanity Check A Failed";
            }
            else if (sanityCheckNumber == 3)
            {
                description = "Start Session Sanity Check C Because Start Session Sanity Check B Failed";
            }

            SanityMetrics sanityMetrics = new SanityMetrics
            {
                sanityCheckNumber = sanityCheckNumber,
                description = description,
                numUncompletedTasks = numUncompletedTasks,
                numCompletedTasks = numCompletedTasks,
                numNonStubVendors = numNonStubVendors,
                numStubVendors = numStubVendors,
                numNotes = numNotes,
                weddingId = Settings.WeddingId,
                weddingDate = weddingDate,
                deviceId = deviceId,
                checkType = Settings.SanityCheckType,
            };

            // Payment counts are filled only with payment access. Otherwise, SanityMetrics'
            // ShouldSerialize methods leave both fields out of the request.
            if (Settings.CanAccessPayments)
            {
                sanityMetrics.numUnpaidPayments = await PaymentStore.GetUnpaidPaymentCountAsync();
                sanityMetrics.numPaidPayments = await PaymentStore.GetPaidPaymentCountAsync();
            }

            SanityResult sanityCheckResult = await SanityCheck(sanityMetrics);

            var sanityResultString = sanityCheckResult == null ? "null" : JsonConvert.SerializeObject(sanityCheckResult);

            var isSane = sanityCheckResult?.sane;
            var desc = "Sanity check passed";
            // -1 marks a missing response, so that case falls through to the network-error branch
            // below.
            var mismatchCount = sanityCheckResult == null ? -1 : sanityCheckResult.mismatches.Count();

            string status;
            // isSane is null when there was no response, and null never equals 1.
            if (isSane == 1)
            {
                CleanupAfterPassingSanityCheck();

                if (sanityCheckNumber > 2)
                {
                    status = "Super sanity passed";
                }
                else if (sanityCheckNumber > 1)
                {
                    status = "Sanity check 2 passed";
                }
                else
                {
                    status = "Sanity check 1 passed";
                }
            }
            else if (mismatchCount > 0)
            {
                // Storing the attempt number makes the next check use the following number. In the
                // network-error branch, the count and the need flag stay unchanged, so the same
                // attempt is repeated on a later successful sync.
                Settings.SanityCheckCount = sanityCheckNumber;

                if (sanityCheckNumber > 2)
                {
                    status = "Sanity check 3 failed";
                }
                else if (sanityCheckNumber > 1)
                {
                    status = "Sanity check 2 failed";
                }
                else
                {
                    status = "Sanity check 1 failed";
                }

                desc = $"Sanity check failure {sanityCheckNumber} with {mismatchCount} mismatches";

                // For start-session checks, the failure handler may sync again, and a successful
                // sync runs this method again nested inside the current call. For example, check 1
                // fails, the count becomes 1, a sync with force set runs, and on success check 2
                // starts.
                if (Equals(SanityCheckTypeStartSession, Settings.SanityCheckType))
                {
                    await HandleFailureStartSessionSanityNumberAsync(sanityCheckNumber);
                }
                else
                {
                    HandleFailureEndSessionSanity();
                }
            }
            else
            {
                desc = $"Sanity check got invalid server response";
                status = "Network Error";
            }

            var responseType = "responseBody";
            var sanityProperties = new Dictionary<string, string>
            {
                { responseType, sanityResultString },
            };

            // The log event carries the serialized response, or "null" when the call failed.
            await LogService.LogEventAsync(desc, status, sanityProperties);

            // Only end-of-session checks record their status for the next session, e.g. "Sanity
            // check 1 passed at end of last session".
            if (Equals(Settings.SanityCheckType, SanityCheckTypeEndSession))
            {
                Settings.SanityCheckEndSessionStatus = status + " at end of last session";
            };
        }

        /// <summary>
        /// Posts the metrics to the "sanitycheck" API and returns the parsed result. On any
        /// exception, it logs the message and returns null, so a failed call is logged here and
        /// again by the caller as a network error.
        /// </summary>
        async Task<SanityResult> SanityCheck(SanityMetrics metrics)
        {
            try
            {
                return await MobileService.MobileServiceClient.InvokeApiAsync<SanityMetrics, SanityResult>("sanitycheck", metrics, CancellationToken.None);
            }
            catch (Exception e)
            {
                var responseType = "responseBody";
                var sanityProperties = new Dictionary<string, string>
                {
                    { responseType, e.Message },
                };

                await LogService.LogEventAsync("Sanity check got invalid server response", "Network Error", sanityProperties);
            }

            return null;
        }

        /// <summary>
        /// Clearing the flag stops further checks until an end-of-session hook sets it again, and
        /// resetting the count restarts numbering at 1.
        /// </summary>
        void CleanupAfterPassingSanityCheck()
        {
            Settings.SanityCheckCount = 0;
            Settings.SanityCheckNeeded = false;
        }

        /// <summary>
        /// A failure of attempt 1 triggers a sync with force set, attempt 2 a sync without it, and
        /// attempt 3 or later stops checking by clearing the need flag. Each sync that fully
        /// succeeds leads to the next attempt.
        /// </summary>
        async Task HandleFailureStartSessionSanityNumberAsync(int sanityCount)
        {
            if (sanityCount > 2)
            {
                Settings.SanityCheckNeeded = false;
            }
            else if (sanityCount > 1)
            {
                await SyncAllAsync(false);
            }
            else
            {
                await SyncAllAsync(true);
            }
        }

        void HandleFailureEndSessionSanity()
        {
        }
    }
}

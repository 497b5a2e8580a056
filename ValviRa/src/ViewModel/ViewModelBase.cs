/*
 * Base for the app's view models. It keeps the page's INavigation, resolves the store manager and
 * log service from DependencyService on first use, and loads the current wedding identified by
 * Settings.WeddingId. Subclasses extend LoadPageAsync and call it through the two commands. Also
 * provides a connectivity check that alerts the user, and two overloads that record business
 * lookup events into the local event log store.
 */
using FormsToolkit;
using MvvmHelpers;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Model.Server_Requests;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.ViewModel
{
    public class ViewModelBase : BaseViewModel
    {
        protected INavigation Navigation { get; }

        // services
        IStoreManager storeManager;
        ILogService logService;


        /// <summary>
        /// Navigation may be null when none is passed; subclasses that navigate pass their page's
        /// navigation in.
        /// </summary>
        protected ViewModelBase(INavigation navigation = null)
        {
            this.Navigation = navigation;
        }

        /// <summary>
        /// Resolved once and cached; later reads return the same instance.
        /// </summary>
        protected IStoreManager StoreManager
        {
            get
            {
                if (storeManager == null)
                {
                    storeManager = DependencyService.Get<IStoreManager>();
                }
                return storeManager;
            }
        }

        protected ILogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = DependencyService.Get<ILogService>();
                }
                return logService;
            }
        }

        /// <summary>
        /// With an empty Settings.WeddingId nothing is loaded and Wedding keeps its current value.
        /// The local copy is read when Wedding is null or the subclass asks for reloads.
        /// </summary>
        private async Task LoadWedding(bool sync = false)
        {
            if (!string.IsNullOrEmpty(Settings.WeddingId))
            {
                if (Wedding == null || ShouldReloadWedding())
                {
                    Wedding = await StoreManager.WeddingStore.GetItemAsync(Settings.WeddingId, false);
                }
                                
                // A missing local wedding triggers a sync with true, then a second local read.
                // That read can still give null, which callers such as TeamInviteViewModel treat
                // as a reason to leave the page.
                if (Wedding == null)
                {
                    await StoreManager.WeddingStore.SyncAsync(true);
                    Wedding = await StoreManager.WeddingStore.GetItemAsync(Settings.WeddingId, false);
                }
                else if (sync)
                {
                    await StoreManager.WeddingStore.SyncAsync(false);
                }
            }
        }

        /// <summary>
        /// Defaults to true, so every load re-reads the stored wedding. An override returning false
        /// keeps a Wedding already set.
        /// </summary>
        protected virtual bool ShouldReloadWedding()
        {
            return true;
        }

        public virtual Model.Wedding Wedding
        {
            get { return wedding; }
            // Weddings equal by id, so SetProperty would keep the copy read before; a reload must replace it.
            set { wedding = value; OnPropertyChanged(); }
        }
        protected Model.Wedding wedding;

        ICommand forceRefreshCommand;
        /// <summary>
        /// Both commands go through the virtual LoadPageAsync, so subclass overrides run.
        /// ForceRefresh always syncs; LoadPageCommand takes the sync flag as its parameter.
        /// </summary>
        public ICommand ForceRefreshCommand =>
            forceRefreshCommand ?? (forceRefreshCommand = new Command(async () =>
           {
               await LoadPageAsync(true);
           }));

        ICommand loadPageCommand;
        public ICommand LoadPageCommand =>
            loadPageCommand ?? (loadPageCommand = new Command<bool>(async (sync) =>
            {
                await LoadPageAsync(sync);
            }));

        public virtual async Task LoadPageAsync(bool sync = false)
        {
            await LoadWedding(sync);
        }

        /// <summary>
        /// Returns the current connectivity state and, only when offline, posts an alert with the
        /// given title and message. Callers simply return on false.
        /// </summary>
        protected bool IsNetworkConnected(string message = "Please connect to the Internet.", string title = "Network Required")
        {
            bool isConnected = CrossConnectivity.Current.IsConnected;
            if (!isConnected)
            {
                MessagingService.Current.SendMessage(MessageKeys.Message, new MessagingServiceAlert
                {
                    Title = title,
                    Message = message,
                    Cancel = "OK",
                });
            }

            return isConnected;
        }

        /// <summary>
        /// The sponsor flag comes only from the argument; the event is stamped with the current
        /// device and person ids and the current time.
        /// </summary>
        public async Task LogBusinessLookupEvent(Model.Vendor vendor, string eventName, bool isSponsor = false, string vendorSearchId = null)
        {
            if (StoreManager != null)
            {
                var log = new BusinessLookupEventLog
                {
                    businessLookupId = vendor.BusinessLookupId,
                    deviceId = Settings.DeviceId,
                    eventDate = DateTimeOffset.Now,
                    eventName = eventName,
                    isSponsor = isSponsor,
                    name = vendor.Name,
                    savedFrom = vendor.SavedFrom,
                    vendorSearchId = vendorSearchId,
                    vendorTypeName = vendor.VendorTypeName,
                    weddingPersonId = Settings.WeddingPersonId,
                    yelpId2 = vendor.YelpId2,
                };

                await StoreManager.BusinessLookupEventLogStore.InsertAsync(log);
            }
        }

        public async Task LogBusinessLookupEvent(BusinessInfo businessInfo, string eventName, string vendorTypeName, bool isSponsor = false, int? position = null)
        {
            if (StoreManager != null)
            {
                var log = new BusinessLookupEventLog
                {
                    businessLookupId = businessInfo.BusinessLookupId,
                    deviceId = Settings.DeviceId,
                    eventDate = DateTimeOffset.Now,
                    eventName = eventName,
                    isSponsor = isSponsor || (businessInfo.IsSponsor.HasValue && businessInfo.IsSponsor.Value),
                    name = businessInfo.Name,
                    position = position,
                    savedFrom = businessInfo.SavedFrom,
                    vendorTypeName = vendorTypeName,
                    weddingPersonId = Settings.WeddingPersonId,
                    yelpId2 = businessInfo.YelpId2,
                };

                await StoreManager.BusinessLookupEventLogStore.InsertAsync(log);
            }
        }
    }
}

/*
 * Exposes a property for each data store alongside lifecycle operations: initialization, pushing,
 * syncing all stores, and dropping all data. IsInitialized reports whether InitializeAsync has
 * completed setup. Session hooks cover logging at session start, ending a session without a
 * wedding, and a sanity check around the session's end.
 */
using System.Threading.Tasks;

namespace ValviRa.DataStore.Abstractions
{
	public interface IStoreManager
	{
        bool IsInitialized { get; }
		Task InitializeAsync();
        Task PushAsync();

		IWeddingStore WeddingStore { get; }
		IWeddingPersonStore WeddingPersonStore { get; }
		IAccountConversationStore AccountConversationStore { get; }
		IActivityStore ActivityStore { get; }
		IBusinessLookupEventLogStore BusinessLookupEventLogStore { get; }
		IChatItemStore ChatItemStore { get; }
		IConversationStore ConversationStore { get; }
		IGuestEventStore GuestEventStore { get; }
		IGuestFoodOptionStore GuestFoodOptionStore { get; }
		IGuestGroupStore GuestGroupStore { get; }
		IGuestPartyStore GuestPartyStore { get; }
		IGuestPartyPersonStore GuestPartyPersonStore { get; }
		IGuestPersonStore GuestPersonStore { get; }
		IInvitationStore InvitationStore { get; }
		INoteStore NoteStore { get; }
		IPaymentStore PaymentStore { get; }
		IRoleStore RoleStore { get; }
		ITaskStore TaskStore { get; }
		IVendorStore VendorStore { get; }
		IVendorTypeStore VendorTypeStore { get; }

        /// <summary>
        /// Returns a bool result, and force defaults to false, the same shape as
        /// ISyncingStore.SyncAsync.
        /// </summary>
        Task<bool> SyncAllAsync(bool force = false);
        Task DropEverythingAsync();

		void PrepareForSanityCheckAtEndOfSession();
		void EndSessionWithoutWedding();
        void LogAtStartOfSession();
		Task SanityCheckIfNeededAsync();
	}
}

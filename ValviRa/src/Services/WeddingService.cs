/*
 * Wraps the server's custom API calls for weddings, registered as a Xamarin.Forms dependency, plus
 * the request and response shapes those calls serialize. Each public method builds a request,
 * invokes a named endpoint through MobileService.MobileServiceClient, and turns any exception into
 * false or null instead of throwing. LoadWeddingAsync does the central work: it wipes the local
 * stores, fully resyncs them for one wedding id and refreshes Settings. CreateWeddingAsync calls
 * it once the server confirms creation. Several methods read Settings.WeddingId, so they depend on
 * a wedding having been loaded first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using FormsToolkit;
using Newtonsoft.Json.Linq;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using ValviRa.Model.Server_Requests;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

[assembly: Dependency(typeof(ValviRa.Services.WeddingService))]
namespace ValviRa.Services
{
	public class WeddingService : IWeddingService
	{
		/// <summary>
		/// Holds the concrete StoreManager; the constructor throws if the registered IStoreManager
		/// is missing or is another implementation.
		/// </summary>
		readonly StoreManager storeManager;
		IDeviceService deviceService;
		/// <summary>
		/// Resolved on first access and then cached in deviceService.
		/// </summary>
		IDeviceService DeviceService {
			get {
				return deviceService ?? (deviceService = DependencyService.Get<IDeviceService>());
			}
		}

		public WeddingService()
		{
			storeManager = DependencyService.Get<IStoreManager>() as StoreManager;
			if (storeManager == null)
			{
				throw new InvalidOperationException("The " + typeof(WeddingService).FullName + " requires a " + typeof(StoreManager).FullName + ".");
			}
		}

		public async Task<bool> CreateWeddingAsync(CreateWeddingRequest weddingRequest)
		{
			try
			{
				//Assign ids and ensure they are capitalised
				var weddingId = Guid.NewGuid().ToString().ToUpper();
				// The id is kept in a local so the same value is passed to LoadWeddingAsync after
				// the server call.
				weddingRequest.weddingId = weddingId;
				weddingRequest.weddingPersonId = Guid.NewGuid().ToString().ToUpper();

				var resultJToken = await MobileService.MobileServiceClient.InvokeApiAsync<CreateWeddingRequest, CreateWeddingResult>("createwedding", weddingRequest);

				// Success needs the exact, case-sensitive status "Wedding created". A null result
				// or null status gives false.
				var success = resultJToken?.Status?.Equals("Wedding created") ?? false;

				if (success)
				{
					// The wedding is loaded into local stores before device info is sent. If
					// sending device info throws, the catch below returns false even though the
					// server already reported creation.
					await LoadWeddingAsync(weddingId);
					await DeviceService.SetUpAndSendDeviceInfoAsync();
					return true;
				}
			}
			catch (Exception)
			{
				// ignored
			}
			return false;
		}

		public async Task<bool> AddTasksToVendorAsync(Vendor vendor)
		{
			var request = new AddTasksToVendorRequest
			{
				weddingId = vendor.WeddingId,
				vendorId = vendor.Id,
				vendorType = vendor.VendorTypeName
			};

			var success = true;
			try
			{
				// The response body is ignored; success only means the call did not throw.
				await MobileService.MobileServiceClient.InvokeApiAsync<AddTasksToVendorRequest, AddTasksToVendorRequest>("addtaskstovendor", request);
			}
			catch
			{
				success = false;
			}
			return success;
		}

		public async Task LoadWeddingAsync(string weddingId)
		{
			try
			{
				//Delete all stores
				await storeManager.DropEverythingAsync();

				//Flag for new data sync (basically does a full sync)
				Settings.HasSyncedData = false;

				//Set the property value so it can be used to sync all stores.
				Settings.WeddingId = weddingId;

				//Sync all stores
				await storeManager.SyncAllAsync(true);

				//Check if wedding person is in locally saved wedding team
				var weddingPeople = await storeManager.WeddingPersonStore.GetItemsAsync(false);
				// The first person whose AccountId matches the current user wins. With no match,
				// WeddingPersonId and CanAccessPayments keep whatever values they had before.
				foreach (var weddingPerson in weddingPeople)
				{
					if (weddingPerson.AccountId == Settings.UserId)
					{
						Settings.WeddingPersonId = weddingPerson.Id;
						Settings.CanAccessPayments = weddingPerson.IsWeddingOwnerOrCanAccessPayments();
						break;
					}
				}

				// let the app know we sync'd at least once so we don't force a new sync next app switch
				Settings.LastSync = DateTime.UtcNow;
				// Reached only when the sync and the lookup above did not throw, so a failed load
				// leaves HasSyncedData false.
				Settings.HasSyncedData = true;

				var wedding = await storeManager.WeddingStore.GetItemAsync(weddingId, false);

				Settings.IsPaymentSetupComplete = wedding.IsPaymentSetupComplete();
				// Falls back to an empty string when the wedding or its currency is null.
				Settings.CurrencyCode = wedding?.Currency ?? string.Empty;
				MessagingService.Current.SendMessage("WeddingLoaded");
			}
			catch (Exception)
			{
				// Any failure during the load, including a failed sync after the stores were
				// dropped, asks the app to log out.
				MessagingService.Current.SendMessage("logout");
			}
		}

		public async Task<BaseServerResult> CheckDbVersion()
		{
			// Sends whatever wedding id is currently stored in Settings.
			var request = new Dictionary<string, string> { { "weddingId", Settings.WeddingId } };

			BaseServerResult result = null;
			try
			{
				result = await MobileService.MobileServiceClient.InvokeApiAsync<Dictionary<string, string>, BaseServerResult>("dbversioncheck", request);
				// Only the status "Updated" triggers a non-forced sync of all stores. The result
				// is returned whatever the status, and it is null only if the API call itself
				// threw. If the sync throws, the already received result is still returned.
				if (string.Equals(result?.status, "Updated"))
				{
					await storeManager.SyncAllAsync(false);
				}
			}
			catch (Exception)
			{
			}

			return result;
		}

		public async Task<InvitationInfo> GetInvitationInfoAsync(string invitationCode)
		{
			var request = new InvitationInfo { invitationCode = invitationCode };

			InvitationInfo result = null;
			try
			{
				var ret = await MobileService.MobileServiceClient.InvokeApiAsync<InvitationInfo, List<InvitationInfo>>("invitationinfo", request);
				// Only the first element is used; a null or empty list yields null.
				if (ret != null && ret.Count > 0)
				{
					result = ret[0];
				}
			}
			catch (Exception)
			{
			}

			return result;
		}

		public async Task<TeamInviteResponse> SendTeamInviteAsync(TeamInviteRequest teaminviteRequest)
		{
			TeamInviteResponse result = null;
			try
			{
				result = await MobileService.MobileServiceClient.InvokeApiAsync<TeamInviteRequest, TeamInviteResponse>("sendinvitation", teaminviteRequest);

				// Resyncs the wedding store after sending. If that sync throws, the server
				// response already assigned is still returned.
				await storeManager.WeddingStore.SyncAsync(false);
			}
			catch (Exception)
			{
			}

			return result;
		}

		public async Task<bool> TransferProjectTo(WeddingPerson weddingPerson)
		{
			var transferOwnershipRequest = new TransferOwnershipRequest
			{
				weddingId = Settings.WeddingId,
				weddingPersonId = weddingPerson.Id
			};

			try
			{
				// The echoed response is ignored; true means only that the call did not throw.
				await MobileService.MobileServiceClient.InvokeApiAsync<TransferOwnershipRequest, TransferOwnershipRequest>("updateweddingowner", transferOwnershipRequest);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public async Task<JToken> ExportAsync()
		{
			// Sends the device's time zone display name and UI culture name, for example "en-GB",
			// as parameters of a GET request.
			var request = new Dictionary<string, string> { { "timezone", TimeZoneInfo.Local.DisplayName }, { "locale", CultureInfo.CurrentUICulture.Name } };

			try
			{
				return await MobileService.MobileServiceClient.InvokeApiAsync("exportfiles", HttpMethod.Get, request);
			}
			catch (Exception)
			{
				// Any failure yields null rather than an exception.
				return null;
			}
		}
	}

	public class CreateWeddingRequest
	{
		public CreateWeddingRequest()
		{
		}

		/// <summary>
		/// Copies the display fields from the wedding and stamps the start date with the current
		/// local time. weddingPersonId and weddingRole stay null until the caller sets them.
		/// </summary>
		public CreateWeddingRequest(Wedding wedding)
		{
			weddingId = wedding.Id;
			startDate = DateTimeOffset.Now;
			weddingDate = wedding.WeddingDate;
			name1 = wedding.Name1;
			name2 = wedding.Name2;
			role1 = wedding.Role1;
			role2 = wedding.Role2;
		}

		public string weddingId { get; set; }

		public string weddingPersonId { get; set; }

		public string weddingRole { get; set; }

		public DateTimeOffset? startDate { get; set; }

		public DateTimeOffset? weddingDate { get; set; }

		public string name1 { get; set; }

		public string name2 { get; set; }

		public int role1 { get; set; }

		public int role2 { get; set; }

		/// <summary>
		/// Always serialized as true with every create request.
		/// </summary>
		public bool serverAddStandardTimelineAndRecords => true;
	}

	public class CreateAccountAndWeddingRequest : CreateWeddingRequest
	{
		/// <summary>
		/// Copies every base-request property. The account fields below are left unset and must be
		/// assigned separately.
		/// </summary>
		public CreateAccountAndWeddingRequest(CreateWeddingRequest weddingRequest)
		{
			weddingId = weddingRequest.weddingId;
			weddingPersonId = weddingRequest.weddingPersonId;
			weddingRole = weddingRequest.weddingRole;
			startDate = weddingRequest.startDate;
			weddingDate = weddingRequest.weddingDate;
			name1 = weddingRequest.name1;
			name2 = weddingRequest.name2;
			role1 = weddingRequest.role1;
			role2 = weddingRequest.role2;
		}

		public string firstName { get; set; }

		public string lastName { get; set; }

		public string email { get; set; }

		public string password { get; set; }
	}

	/// <summary>
	/// Deserializes the same fields as the request plus Status, which CreateWeddingAsync checks.
	/// </summary>
	public class CreateWeddingResult : CreateWeddingRequest
	{
		public string Status { get; set; }
	}

	public class InvitationInfo
	{
		public string invitationCode { get; set; }

		public string emailSentTo { get; set; }

		public DateTimeOffset? dateAccepted { get; set; }

		public string inviteeLogin { get; set; }
	}

	public class TeamInviteRequest
	{
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string email { get; set; }
		public string weddingRole { get; set; }
		public bool canInvite { get; set; }
		public bool canAccessPayments { get; set; }
		public string weddingId { get; set; }
		public string invitationId { get; set; }
	}

	public class TeamInviteResponse : Invitation
	{
		/// <summary>
		/// Counts an invitation as sent only when it has a send date and at least one recorded
		/// send.
		/// </summary>
		public bool Success => DateSent != null && SendCount > 0;
	}

	public class TransferOwnershipRequest
	{
		public string weddingId { get; set; }

		public string weddingPersonId { get; set; }
	}

	public class AddTasksToVendorRequest
	{
		public string weddingId { get; set; }

		public string vendorId { get; set; }

		public string vendorType { get; set; }
	}
}

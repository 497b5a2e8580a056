/*
 * Keeps the signed-in account in local Settings and in step with the server. Each call goes
 * through the mobile service client's named APIs. Login, invitation acceptance and account
 * creation all pass the returned LoginResult to StoreAuthInfoAsync. That method writes Settings,
 * re-initializes the client user, initializes the local store and, for a successful result,
 * broadcasts "loggedin". Logout runs the reverse order: it clears Settings and the client user,
 * then drops all local store data. IsAuthenticated reads only the stored token and user id.
 */
using FormsToolkit;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model.Server_Requests;
using Plugin.Connectivity;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net;
using Microsoft.WindowsAzure.MobileServices;

[assembly: Dependency(typeof(ValviRa.Services.AuthenticationService))]
namespace ValviRa.Services
{
    public class AuthenticationService : IAuthenticationService
    {
		private StoreManager storeManager;
        /// <summary>
        /// Resolved from DependencyService on first access and cached in the field afterwards.
        /// </summary>
        StoreManager StoreManager => storeManager ?? (storeManager = DependencyService.Get<IStoreManager>() as StoreManager);

		/// <summary>
		/// returns true if we succeed
		/// </summary>
		public async Task<bool> UpdateAccountInfo()
		{
			// With a connection, re-runs LoginAsync with no credentials to refresh Settings from
			// the server. Offline also counts as success, so true does not prove the data was
			// refreshed.
			try
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					// Called without arguments, so both credential fields in the request body are
					// null.
					await LoginAsync();
				}
				return true;
			}
			catch (MobileServiceInvalidOperationException msioe)
			{
				// Only a 402 or 401 reply signs the user out locally. Any other server error
				// leaves the stored session in place.
				if (msioe.Response.StatusCode == HttpStatusCode.PaymentRequired // account expired
					|| msioe.Response.StatusCode == HttpStatusCode.Unauthorized) // account no longer valid
				{
					await LogoutAsync();
				}
			}
			catch { }
			// Reached only after an exception was caught.
			return false;
		}

        /// <summary>
        /// Log a user into the application.
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="password">Password</param>
        public async Task<LoginResult> LoginAsync(string email = null, string password = null)
        {
            // The request body is posted to the "login" API. Server exceptions propagate to the
            // caller.
            LoginRequest requestBody = new LoginRequest
            {
                email = email,
                password = password
            };
            LoginResult userInfo = await MobileService.MobileServiceClient.InvokeApiAsync<LoginRequest, LoginResult>("login", requestBody);
            // The result is stored whether or not it reports success. A result without a token
            // leaves IsAuthenticated false.
            await StoreAuthInfoAsync(userInfo);
            return userInfo;
        }

                /// <summary>
        /// Stores the user information
        /// </summary>
        private async Task StoreAuthInfoAsync(LoginResult userInfo, bool sendNotification = true)
        {
			// With a null userInfo, the token and id become null, the strings become empty and the
			// flag becomes false.
			Settings.AuthToken = userInfo?.authToken;
            Settings.UserId = userInfo?.userId;
			Settings.FirstName = userInfo?.firstName ?? String.Empty;
			Settings.LastName = userInfo?.lastName ?? String.Empty;
			Settings.Email = userInfo?.email ?? String.Empty;
			Settings.IsEmailVerified = userInfo?.isEmailVerified ?? false;
			Settings.AvatarUrl = userInfo?.avatarUrl ?? String.Empty;
			Settings.Phone = userInfo?.phone ?? String.Empty;
			// Wedding infos are only replaced when the server sends them, so a reply without them
			// keeps the previous list.
			if (userInfo?.weddingInfos != null)
			{
				Settings.WeddingInfos = userInfo.weddingInfos;
			}

			// Order matters here: Settings are written first, then the client user and the store
			// are initialized, and the message goes out last.
			MobileService.InitUser();

            await StoreManager.InitializeAsync();
            // CreateAccountAndWeddingAsync passes false to suppress "loggedin". Otherwise the
            // message goes out only when Success is true, and a null result counts as false.
            if (sendNotification)
            {
                if (userInfo?.Success ?? false)
                {
                    MessagingService.Current.SendMessage("loggedin", userInfo);
                }
            }
        }

        /// <summary>
        /// Resets more than StoreAuthInfoAsync writes, including the wedding ids, payment flags and
        /// currency. Both the token and the user id become empty strings, which IsAuthenticated
        /// treats as signed out.
        /// </summary>
        public void ClearAuthInfo()
        {
            Settings.AuthToken = string.Empty;
            Settings.UserId = string.Empty;
			Settings.WeddingId = String.Empty;
			Settings.WeddingPersonId = String.Empty;
			Settings.CanAccessPayments = false;
			Settings.Email = String.Empty;
			Settings.IsEmailVerified = false;
			Settings.Phone = String.Empty;
			Settings.FirstName = String.Empty;
			Settings.LastName = String.Empty;
			Settings.AvatarUrl = String.Empty;
			Settings.IsPaymentSetupComplete = false;
			Settings.CurrencyCode = null;
			Settings.WeddingInfos = new List<WeddingInfo>();
			// Nothing to clear when the client or its current user is absent.
			if (MobileService.MobileServiceClient?.CurrentUser != null)
			{
				MobileService.MobileServiceClient.CurrentUser.MobileServiceAuthenticationToken = null;
				MobileService.MobileServiceClient.CurrentUser.UserId = null;
			}
        }

        public async Task LogoutAsync()
        {
            // Settings are cleared before the store is dropped.
            ClearAuthInfo();
            await StoreManager.DropEverythingAsync();
        }

        public bool IsAuthenticated
		{
			get
			{
				// Both values must be non-empty. No server check is made.
				if (string.IsNullOrEmpty(Settings.AuthToken) || string.IsNullOrEmpty(Settings.UserId))
				{
					// not authenticated
					return false;
				}

				return true;
			}
		}

        public async Task<LoginResult> CreateAccountAndWeddingAsync(CreateAccountAndWeddingRequest weddingRequest)
        {
            // The wedding and person ids are generated client-side as upper-case GUID strings and
            // written into the caller's request object.
            string weddingId = Guid.NewGuid().ToString().ToUpper();
            weddingRequest.weddingId = weddingId;
			weddingRequest.weddingPersonId = Guid.NewGuid().ToString().ToUpper();
            LoginResult userInfo = await MobileService.MobileServiceClient.InvokeApiAsync<CreateAccountAndWeddingRequest, LoginResult>("createaccountandwedding", weddingRequest);
            await StoreAuthInfoAsync(userInfo, false);
            // Only on success is the new wedding loaded by the generated id, and only then is
            // device info sent.
            if (userInfo?.Success ?? false)
            {
                await DependencyService.Get<IWeddingService>().LoadWeddingAsync(weddingRequest.weddingId);
				await DependencyService.Get<IDeviceService>().SetUpAndSendDeviceInfoAsync();
            }
			return userInfo;
        }

		public async Task AccountResetPasswordAsync(AccountResetPasswordRequest requestBody)
		{
			// The reply is discarded, so failure shows only as an exception.
			await MobileService.MobileServiceClient.InvokeApiAsync<AccountResetPasswordRequest, LoginResult>("accountresetpassword", requestBody);
		}

		public async Task<LoginResult> AcceptInvitationAsync(string invitationCode, string password)
		{
			AcceptInvitationRequest requestBody = new AcceptInvitationRequest
			{
				invitationCode = invitationCode,
				password = password
			};
            // Stored like a login, and the "loggedin" message is sent on success.
            LoginResult result = await MobileService.MobileServiceClient.InvokeApiAsync<AcceptInvitationRequest, LoginResult>("acceptinvitation", requestBody);
			await StoreAuthInfoAsync(result);
			return result;
        }

		public async Task<LoginResult> AccountChangeInfoAsync(AccountChangeInfoRequest requestBody)
		{
			LoginResult result = await MobileService.MobileServiceClient.InvokeApiAsync<AccountChangeInfoRequest, LoginResult>("accountchangeinfo", requestBody);
			// On success, re-reads the account via UpdateAccountInfo, ignoring its bool, then
			// syncs the wedding person store.
			if (result.Success)
			{
				await UpdateAccountInfo();
				await StoreManager.WeddingPersonStore.SyncAsync(false); // update wedding display UID, etc.
			}
			return result;
		}

		public async Task<LoginResult> AccountChangePasswordAsync(AccountChangePasswordRequest requestBody)
		{
			// Passes straight through with no local state change.
			return await MobileService.MobileServiceClient.InvokeApiAsync<AccountChangePasswordRequest, LoginResult>("accountchangepassword", requestBody);
		}

		public async Task<AccountChangeAvatarResponse> AccountChangeAvatarAsync(byte[] avatarImage)
		{
			// Three steps: the first call with newAvatar asks the server for an upload URL and the
			// final avatar URL. The image is then PUT to the upload URL. Only if that succeeds are
			// Settings, the local wedding person and the server updated with the final URL.
			AccountChangeAvatarRequest request = new AccountChangeAvatarRequest
			{
				newAvatar = true
			};
			AccountChangeAvatarResponse avatarUrls = await MobileService.MobileServiceClient.InvokeApiAsync<AccountChangeAvatarRequest, AccountChangeAvatarResponse>("accountchangeinfo", request);
			var httpResult = await UploadImage(avatarUrls.avatarUploadUrl, avatarImage);
			if (httpResult.IsSuccessStatusCode)
			{
				Settings.AvatarUrl = avatarUrls.avatarUrl;
				// Looked up by the stored wedding person id.
				ValviRa.Model.WeddingPerson weddingPerson = await StoreManager.WeddingPersonStore.GetItemAsync(Settings.WeddingPersonId);
				weddingPerson.AvatarUrl = avatarUrls.avatarUrl;
				await StoreManager.WeddingPersonStore.UpdateAsync(weddingPerson);
				request = new AccountChangeAvatarRequest
				{
					avatarUrl = avatarUrls.avatarUrl
				};
				await MobileService.MobileServiceClient.InvokeApiAsync<AccountChangeAvatarRequest, AccountChangeAvatarResponse>("accountchangeinfo", request);
			}
			return null;
		}

		public async Task<bool> DeleteAccountAsync()
		{
			// Identifies the account by the stored email. Local Settings are not cleared here.
			DeleteAccountRequest request = new DeleteAccountRequest()
			{
				email = Settings.Email
			};
			DeleteAccountResponse response = await MobileService.MobileServiceClient.InvokeApiAsync<DeleteAccountRequest, DeleteAccountResponse>("removeaccount", request);
			// True only for the exact, case-sensitive status "Success".
			return object.Equals(response.status, "Success");
		}

		private static async Task<HttpResponseMessage> UploadImage(string imageUri, byte[] bytes)
		{
			var httpClient = new HttpClient();
			HttpContent httpContent = new ByteArrayContent(bytes);
			// Sent as JPEG, with the header that a blob-storage PUT uses to create a block blob.
			// The caller checks the response status.
			httpContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
			httpContent.Headers.Add("x-ms-blob-type", "BlockBlob");
			return await httpClient.PutAsync(new Uri(imageUri), httpContent);
		}

		public async Task<bool> ResendEmailVerificationAsync()
		{
			bool success = false;
			try
			{
			Dictionary<string, string> response = await MobileService.MobileServiceClient.InvokeApiAsync<Dictionary<string, string>>("accountresendverify");
				// Success needs a "Status" key holding exactly "Email sent". Any other reply or
				// any exception yields false.
				if (response.ContainsKey("Status") && object.Equals(response["Status"], "Email sent"))
				{
					success = true;
				}
			}
			catch { }
			return success;
		}

	}
}

using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Services {

    /// <summary>
    /// Handle all authentication related to the app.
    /// </summary>
    public partial interface IAuthenticationService {
        /// <summary>
        /// Asks the accounts server to return account info. If it returns
        /// info and the current wedding isn't set correctly, attempt
        /// to figure out what the current wedding should be. Save that using our accountInfo again for the session.
        /// 
        /// If we get a 401 back, assume the token isn't valid; log the user out.
        /// </summary>
        Task<bool> UpdateAccountInfo();

        /// <summary>
        /// Clear out the credentials, auth service stuff. Logout from the server if possible.
        /// </summary>
        Task LogoutAsync();

        /// <summary>
        /// Clear out the credentials, auth service stuff.
        /// </summary>
        void ClearAuthInfo();

        /// <summary>
        /// This only reports state and does no network call.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// Send a request to the accounts server (api/account/reset_password) to send a password reset email.
        ///     </summary>
        Task AccountResetPasswordAsync(AccountResetPasswordRequest requestBody);

        /// <summary>
        /// Be sure to initialie the WeddingRole and WeddingPerson before calling
        /// </summary>
        /// <returns>The account and wedding async.</returns>
        /// <param name="weddingRequest">Wedding request.</param>
        Task<LoginResult> CreateAccountAndWeddingAsync(CreateAccountAndWeddingRequest weddingRequest);

        /// <summary>
        /// Tell the server to send a new email.
        /// 
        /// Resend email verification email. Send a request to POST /email/resend on the accounts server.
        /// </summary>
        Task<bool> ResendEmailVerificationAsync();

        /// <summary>
        /// These account calls return a LoginResult, so the caller gets back the session the change
        /// produced.
        /// </summary>
        Task<LoginResult>  AcceptInvitationAsync(string invitationCode, string password);

        Task<LoginResult> AccountChangeInfoAsync(AccountChangeInfoRequest requestBody);

        Task<LoginResult> AccountChangePasswordAsync(AccountChangePasswordRequest requestBody);

        /// <summary>
        /// The avatar is sent as raw bytes, in the same form IPicturePicker returns it.
        /// </summary>
        Task<AccountChangeAvatarResponse> AccountChangeAvatarAsync(byte[] avatarImage);

        /// <summary>
        /// The bool tells whether the server accepted the deletion.
        /// </summary>
        Task<bool> DeleteAccountAsync();
    }
}

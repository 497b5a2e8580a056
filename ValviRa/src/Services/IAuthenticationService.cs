/*
 * Declares the sign-in call of the authentication service alongside the request and response types
 * for account operations. These types hold only settable properties with no logic, so any check on
 * their values must happen where they are filled or sent.
 */
using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;

namespace ValviRa.Services
{
    public partial interface IAuthenticationService
    {
		/// <summary>
		/// Both arguments null refreshes the current session instead of signing in with new
		/// credentials.
		/// </summary>
		Task<LoginResult> LoginAsync(string email = null, string password = null);
    }

	/// <summary>
	/// Its two fields mirror the LoginAsync parameters, which default to null, so either field may
	/// arrive null here.
	/// </summary>
	public class LoginRequest
	{
		public string email { get; set; }
		public string password { get; set; }
	}

	public class AccountChangePasswordRequest
	{
		/// <summary>
		/// Nothing here checks that password and newPassword differ or are non-empty.
		/// </summary>
		public string password { get; set; }
		public string newPassword { get; set; }
	}

	public class AccountChangeInfoRequest
	{
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string email { get; set; }
		public string phone { get; set; }
	}

	public class AccountChangeAvatarRequest
	{
		public string avatarUrl { get; set; }
		public bool newAvatar { get; set; }
	}

	public class AccountChangeAvatarResponse
	{
		public string avatarUrl { get; set; }
		public string avatarUploadUrl { get; set; }
	}

	public class AccountResetPasswordRequest
	{
		public string email { get; set; }
	}

	/// <summary>
	/// The fields match the two arguments of AcceptInvitationAsync.
	/// </summary>
	public class AcceptInvitationRequest
	{
		public string invitationCode { get; set; }
		public string password { get; set; }
	}

	public class DeleteAccountRequest
	{
		public string email { get; set; }
	}
	public class DeleteAccountResponse
	{
		public string status { get; set; }
	}
}

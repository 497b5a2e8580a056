/*
 * Wedding-level operations: creating and loading a wedding, adding tasks to a vendor, reading
 * invitation info, checking the database version, sending team invites, transferring the project
 * to another person, and exporting data as JSON.
 */
using System.Threading.Tasks;
using ValviRa.Model;
using ValviRa.Model.Server_Requests;
using Task = System.Threading.Tasks.Task;

namespace ValviRa.Services {
    public interface IWeddingService {

        Task<bool> CreateWeddingAsync(CreateWeddingRequest weddingRequest);
        Task LoadWeddingAsync (string weddingId);
        Task<bool> AddTasksToVendorAsync (ValviRa.Model.Vendor vendor);
        Task<InvitationInfo> GetInvitationInfoAsync(string invitationCode);
        Task<BaseServerResult> CheckDbVersion ();
        Task<TeamInviteResponse> SendTeamInviteAsync (TeamInviteRequest teaminviteRequest);
		Task<bool> TransferProjectTo(WeddingPerson weddingPerson);

        Task<Newtonsoft.Json.Linq.JToken> ExportAsync();
    }
}

using System.Net.Http;
using System.Threading.Tasks;

namespace ValviRa.Services
{
    public interface IDeviceService
    {
        void SetInstallDateAndUseCount();
        Task RegisterTokenForNotificationsAsync(string token);
        /// <summary>
        /// Can report true even when sending fails.
        /// </summary>
        Task<bool> SetUpAndSendDeviceInfoAsync();
    }
}

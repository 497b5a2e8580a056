using System.Threading.Tasks;

namespace ValviRa.Services {
    public partial interface IDeviceService {
        /// <summary>
        /// This records the install date and the use count on the device.
        /// </summary>
        void SetInstallDateAndUseCount();

        Task RegisterTokenForNotificationsAsync(string token);

        /// <summary>
        /// This is sort of hacky. We have to wait for after the login before we can do this
        /// </summary>
        Task<bool> SetUpAndSendDeviceInfoAsync();
    }
}

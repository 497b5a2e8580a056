/*
 * Logging service contract covering initialization, optionally forced, with an IsInitialized
 * check. It also covers Google Analytics setup, pushing queued data, and recording events, system
 * events, session starts and user actions.
 */
using System.Collections;
using System.Threading.Tasks;
using ValviRa.Model.Server_Requests;
using ValviRa.Services;

namespace ValviRa.DataStore.Abstractions
{
    public interface ILogService
    {
        bool IsInitialized { get; }

        Task InitializeAsync(bool force = false);

        Task InitGoogleAnalyticsAsync();

        Task PushAsync();

        Task LogEventAsync(string desc, string type = null, IDictionary dictionary = null, int level = 0);

        Task LogSystemEventAsync(string name, string label = null);

        Task LogSessionStartAsync();

        void LogUserAction(string action);

        /// <summary>
        /// Every argument after action is optional, including the nullable result row number, so a
        /// caller supplies only the context it has.
        /// </summary>
        void LogUserSpecialAction(string action, BusinessInfo businessInfo = null, string vendorTypeName = null, GeoNamesLocation location = null, int? resultRowNumber = null);
    }
}

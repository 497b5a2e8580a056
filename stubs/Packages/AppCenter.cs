// Stand-in for Microsoft.AppCenter (+ Analytics, Crashes): once started, events are recorded locally
// in the file appcenter.log in the app's data folder; the install id is kept in appcenter.installid
// there, so it stays the same for one data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Packages;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose
    }

    public static class AppCenter
    {
        const string InstallIdFileName = "appcenter.installid";

        internal static bool Started { get; private set; }

        public static LogLevel LogLevel { get; set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Started = true;
            DataFolder.AppendLine(Analytics.Analytics.FileName, "start\t" + string.Join(",", services.Select(s => s.Name)));
        }

        /// <summary>
        /// Made on the first call for a data folder and read back from there afterwards.
        /// </summary>
        public static Task<Guid?> GetInstallIdAsync()
        {
            lock (typeof(AppCenter))
            {
                var path = DataFolder.PathOf(InstallIdFileName);
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Guid.NewGuid().ToString());
                }
                return Task.FromResult<Guid?>(Guid.Parse(File.ReadAllText(path).Trim()));
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        internal const string FileName = "appcenter.log";

        /// <summary>
        /// Recorded only after AppCenter.Start; earlier events are dropped.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.Started)
            {
                return;
            }
            var props = properties == null ? "" : string.Join(" ", properties.Select(p => p.Key + "=" + p.Value));
            DataFolder.AppendLine(FileName, "event\t" + name + "\t" + props);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}

// Stand-in for Plugin.GoogleAnalytics: page views and events are recorded locally, one line each,
// in the file googleanalytics.log in the app's data folder.
using System.Collections.Generic;
using System.Linq;
using Packages;

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public TrackerConfig Config { get; } = new TrackerConfig();

        /// <summary>
        /// Null until <see cref="InitTracker"/> has run.
        /// </summary>
        public Tracker Tracker { get; private set; }

        public void InitTracker()
        {
            Tracker = new Tracker(Config);
        }
    }

    public class TrackerConfig
    {
        public string TrackingId { get; set; }
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public bool UseSecure { get; set; }
    }

    /// <summary>
    /// Each hit carries the tracking id, the user id and the custom dimensions and metrics set so far.
    /// </summary>
    public class Tracker
    {
        const string FileName = "googleanalytics.log";

        readonly TrackerConfig config;
        readonly SortedDictionary<int, string> dimensions = new SortedDictionary<int, string>();
        readonly SortedDictionary<int, long> metrics = new SortedDictionary<int, long>();

        internal Tracker(TrackerConfig config)
        {
            this.config = config;
        }

        public string UserId { get; set; }

        public void SetCustomDimension(int index, string value)
        {
            lock (dimensions)
            {
                dimensions[index] = value;
            }
        }

        public void SetCustomMetric(int index, long value)
        {
            lock (dimensions)
            {
                metrics[index] = value;
            }
        }

        public void SendView(string screenName)
        {
            Record("screenview\t" + screenName);
        }

        public void SendEvent(string category, string action, string label = null)
        {
            Record("event\t" + category + "\t" + action + "\t" + label);
        }

        void Record(string hit)
        {
            string context;
            lock (dimensions)
            {
                context = string.Join(" ", dimensions.Select(d => "cd" + d.Key + "=" + d.Value)
                    .Concat(metrics.Select(m => "cm" + m.Key + "=" + m.Value)));
            }
            DataFolder.AppendLine(FileName, config.TrackingId + "\tuid=" + UserId + "\t" + hit + "\t" + context);
        }
    }
}

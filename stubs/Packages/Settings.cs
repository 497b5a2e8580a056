// Stand-in for Plugin.Settings (Xam.Plugins.Settings): key/value settings kept in the file
// settings.json in the app's data folder, read on first use and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Packages;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string, bool, int, long, DateTime and Guid overloads, with no file name argument and no
    /// Remove, Contains or Clear, all of which the plugin also offers.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        Guid GetValueOrDefault(string key, Guid defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, int value);
        void AddOrUpdateValue(string key, long value);
        void AddOrUpdateValue(string key, DateTime value);
        void AddOrUpdateValue(string key, Guid value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    /// <summary>
    /// Values are kept as invariant strings (dates round-trip). Adding a null string removes the key,
    /// so reading it gives the default again. The file is read again when the data folder changes.
    /// </summary>
    internal class SettingsImplementation : ISettings
    {
        const string FileName = "settings.json";

        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        string loadedPath;
        Dictionary<string, string> values;

        public string GetValueOrDefault(string key, string defaultValue) => Read(key, out var s) ? s : defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue) => Read(key, out var s) ? bool.Parse(s) : defaultValue;
        public int GetValueOrDefault(string key, int defaultValue) => Read(key, out var s) ? int.Parse(s, Invariant) : defaultValue;
        public long GetValueOrDefault(string key, long defaultValue) => Read(key, out var s) ? long.Parse(s, Invariant) : defaultValue;
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Read(key, out var s) ? DateTime.Parse(s, Invariant, DateTimeStyles.RoundtripKind) : defaultValue;
        public Guid GetValueOrDefault(string key, Guid defaultValue) => Read(key, out var s) ? Guid.Parse(s) : defaultValue;

        public void AddOrUpdateValue(string key, string value) => Write(key, value);
        public void AddOrUpdateValue(string key, bool value) => Write(key, value.ToString(Invariant));
        public void AddOrUpdateValue(string key, int value) => Write(key, value.ToString(Invariant));
        public void AddOrUpdateValue(string key, long value) => Write(key, value.ToString(Invariant));
        public void AddOrUpdateValue(string key, DateTime value) => Write(key, value.ToString("o", Invariant));
        public void AddOrUpdateValue(string key, Guid value) => Write(key, value.ToString());

        bool Read(string key, out string value)
        {
            lock (this)
            {
                return Values().TryGetValue(key, out value);
            }
        }

        void Write(string key, string value)
        {
            lock (this)
            {
                var all = Values();
                if (value == null)
                {
                    all.Remove(key);
                }
                else
                {
                    all[key] = value;
                }
                File.WriteAllText(loadedPath, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }

        Dictionary<string, string> Values()
        {
            var path = DataFolder.PathOf(FileName);
            if (path != loadedPath)
            {
                values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                loadedPath = path;
            }
            return values;
        }
    }
}

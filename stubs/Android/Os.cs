// Stand-in for Android.OS and Android.Util (Mono.Android): bundles, the device build, the main looper and its
// handlers, logging, attribute sets and the LRU cache. The main looper is a queue of messages: the device
// runner's main thread runs it (Looper.Loop, or RunPending between commands); Handler.Post adds to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.OS
{
    [Register("android/os/Bundle", DoNotGenerateAcw = true)]
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal void Put(string key, object value) => values[key] = value;

        public ICollection<string> KeySet() => values.Keys.ToList();

        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;

        public long GetLong(string key) => values.TryGetValue(key, out var v) && v is long l ? l : 0;

        public bool GetBoolean(string key) => values.TryGetValue(key, out var v) && v is bool b && b;

        public Java.Lang.Object GetParcelable(string key) => values.TryGetValue(key, out var v) ? v as Java.Lang.Object : null;

        public override string ToString() => "{" + string.Join(", ", values.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    public enum BuildVersionCodes
    {
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    /// <summary>The device: an Android 13 phone.</summary>
    public static class Build
    {
        public static string Manufacturer => "ValviRa";

        public static string Model => "Android stand-in";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;

            public static string Release => "13";
        }
    }

    [Register("android/os/Looper", DoNotGenerateAcw = true)]
    public sealed class Looper : Java.Lang.Object
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        internal void Enqueue(Action action) => queue.Add(action);

        /// <summary>Runs the main looper's messages on the calling thread (the main thread) until Quit.</summary>
        public static void Loop()
        {
            // Always the main looper's queue, whatever thread calls. Android runs the calling
            // thread's own looper.
            foreach (var action in MainLooper.queue.GetConsumingEnumerable())
                action();
        }

        public void Quit() => queue.CompleteAdding();

        /// <summary>Runs the messages posted so far (and those they post) on the calling thread; answers how many ran.</summary>
        public int RunPending()
        {
            var count = 0;
            while (queue.TryTake(out var action))
            {
                action();
                count++;
            }
            return count;
        }
    }

    [Register("android/os/Handler", DoNotGenerateAcw = true)]
    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        /// <summary>
        /// Always true here, and after Quit the Add throws InvalidOperationException. Android's
        /// Handler.post answers false once the looper is quitting.
        /// </summary>
        public bool Post(Action action)
        {
            looper.Enqueue(action);
            return true;
        }
    }
}

namespace Android.Util
{
    [Register("android/util/AttributeSet", "", "Android.Util.IAttributeSetInvoker")]
    public interface IAttributeSet : IJavaObject
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    /// <summary>The device log; each line also goes to the console's error stream, as logcat would show it.</summary>
    public static class Log
    {
        static readonly List<string> lines = new List<string>();

        public static IReadOnlyList<string> Lines
        {
            get
            {
                lock (lines)
                {
                    return lines.ToList();
                }
            }
        }

        static int Write(string level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            lock (lines)
            {
                lines.Add(line);
            }
            Console.Error.WriteLine(line);
            return line.Length;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }

    [Register("android/util/LruCache", DoNotGenerateAcw = true)]
    public class LruCache : Java.Lang.Object
    {
        readonly int maxSize;
        readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> entries = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();

        public LruCache(int maxSize)
        {
            this.maxSize = maxSize;
        }

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (entries)
            {
                var node = entries.FirstOrDefault(e => e.Key.Equals(key));
                if (node.Key == null)
                    return null;
                entries.Remove(node);
                entries.AddFirst(node);
                return node.Value;
            }
        }

        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            lock (entries)
            {
                var old = entries.FirstOrDefault(e => e.Key.Equals(key));
                if (old.Key != null)
                    entries.Remove(old);
                entries.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                while (entries.Count > maxSize)
                    entries.RemoveLast();
                return old.Value;
            }
        }
    }

    [Register("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>The device's screen: 1080x1920 at xxhdpi.</summary>
        public float Density => 3f;

        public int WidthPixels => 1080;

        public int HeightPixels => 1920;
    }
}

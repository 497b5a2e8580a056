using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Threading.Tasks;
using ValviRa.Server;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValviRa.Tests
{
    /// <summary>
    /// A fresh phone for one test: the device runner, the app and the stand-ins it uses load into a collectible
    /// load context of their own (the app keeps much static state), against a backend stand-in of its own on
    /// 127.0.0.1. The test drives the screen with typed commands (see stubs/AndroidDevice/Screen.cs); each answers
    /// the screen printed once the app has settled. A command the screen can't do fails the test.
    /// </summary>
    public sealed class Phone : IAsyncDisposable
    {
        readonly string[] args;
        readonly string folder;
        readonly bool ownsBackend;
        DeviceContext context;
        Func<string, string> command;

        Phone(RunningBackend backend, bool ownsBackend, string folder, string[] options)
        {
            Backend = backend;
            this.ownsBackend = ownsBackend;
            this.folder = folder;
            args = new[] { "--backend", backend.BaseUrl, "--data", Path.Combine(folder, "device") }.Concat(options).ToArray();
            Boot();
        }

        void Boot()
        {
            context = new DeviceContext();
            var runner = context.LoadFromAssemblyName(new AssemblyName("AndroidDevice")).GetType("AndroidDevice.Runner");
            command = (Func<string, string>)runner.GetMethod("Start").Invoke(null, new object[] { args, (Action<string>)Screens.Add });
        }

        /// <summary>
        /// The user closes the app and starts it again: a fresh app on the same device data and backend. While the
        /// app is closed, whileClosed (if given) may change its data folder (its settings file, local stores).
        /// </summary>
        public void Restart(Action<string> whileClosed = null)
        {
            command("quit");
            context.Unload();
            whileClosed?.Invoke(Path.Combine(folder, "device"));
            Boot();
        }

        /// <summary>Starts a phone; options go to the device runner (--contacts FILE, --picture FILE, --location LAT,LON[,POSTCODE]).</summary>
        public static async Task<Phone> StartAsync(params string[] options)
        {
            var folder = Directory.CreateTempSubdirectory("valvira-test-").FullName;
            var backend = await BackendHost.StartAsync("http://127.0.0.1:0", Path.Combine(folder, "server"));
            return new Phone(backend, true, folder, options);
        }

        /// <summary>A second phone against this phone's backend (another user of the same wedding service).</summary>
        public Phone StartAnother(params string[] options) =>
            new Phone(Backend, false, Directory.CreateTempSubdirectory("valvira-test-").FullName, options);

        /// <summary>The device's region, in which the app writes its dates and amounts.</summary>
        public static readonly CultureInfo Region = new CultureInfo("en-US");

        /// <summary>The backend stand-in: ReadOutbox(), MarkAccountExpired(email), GrantPremium(weddingId, n).</summary>
        public RunningBackend Backend { get; }

        /// <summary>Every screen printed so far, oldest first; the first is the one MainActivity.OnCreate left.</summary>
        public List<string> Screens { get; } = new List<string>();

        public string Screen => Do("");

        public string Tap(string text) => Do("tap " + text);

        public string Type(string field, string text) => Do($"type {field} {text}");

        public string Pick(string field, string item) => Do($"pick {field} {item}");

        public string Toggle(string field) => Do("toggle " + field);

        public string Date(string field, DateTime date) => Do($"date {field} {date:yyyy-MM-dd}");

        public string Back() => Do("back");

        public string Answer(string button) => Do("answer " + button);

        public string Link(string uri) => Do("link " + uri);

        public string Sleep() => Do("sleep");

        public string Resume() => Do("resume");

        public string Do(string line)
        {
            var screen = command(line);
            if (screen.StartsWith("? "))
                throw new XunitException($"\"{line}\" failed:\n{screen}");
            return screen;
        }

        /// <summary>Waits until the screen shows the text; fails with the screen printed.</summary>
        public string WaitFor(string text, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            var screen = Screen;
            while (!screen.Contains(text) && DateTime.UtcNow < until)
            {
                Thread.Sleep(100);
                screen = Screen;
            }
            Assert.True(screen.Contains(text), $"\"{text}\" did not show within {seconds} s. The screen:\n{screen}");
            return screen;
        }

        /// <summary>The device is offline (Plugin.Connectivity stand-in).</summary>
        public bool Offline { set => SetStatic("Plugin.Connectivity.ConnectivityImplementation", "Offline", value); }

        /// <summary>The billing stand-in lets this test's purchases succeed.</summary>
        public bool AllowTestPurchases { set => SetStatic("Plugin.InAppBilling.InAppBillingImplementation", "AllowTestPurchases", value); }

        /// <summary>Sets a static property of a type inside the phone's load context.</summary>
        public void SetStatic(string type, string property, object value) =>
            context.Assemblies.Select(a => a.GetType(type)).First(t => t != null).GetProperty(property).SetValue(null, value);

        public async ValueTask DisposeAsync()
        {
            command("quit");
            context.Unload();
            if (ownsBackend)
                await Backend.DisposeAsync();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Loads the assemblies of the test's output folder afresh; the framework's are shared.</summary>
        sealed class DeviceContext : AssemblyLoadContext
        {
            static readonly string Folder = AppContext.BaseDirectory;
            static readonly HashSet<string> Framework = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Where(p => Path.GetDirectoryName(p) != Path.GetFullPath(Folder).TrimEnd(Path.DirectorySeparatorChar))
                .Select(Path.GetFileNameWithoutExtension).ToHashSet();

            public DeviceContext() : base("phone", isCollectible: true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(Folder, name.Name + ".dll");
                return !Framework.Contains(name.Name) && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}

// Stand-in for the PusherClient library (Pusher, PusherOptions, Channel, ConnectionState, PusherException): one
// connection to the backend stand-in's event stream (server-sent events at {ServerUrl}/pusher/app/{key}), public
// channels subscribed on it, and the events bound on each channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PusherClient
{
    public class PusherOptions
    {
        /// <summary>Kept for the caller; the scheme comes from Pusher.ServerUrl.</summary>
        public bool Encrypted { get; set; }
    }

    public enum ConnectionState
    {
        Initialized,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
    }

    public class PusherException : Exception
    {
        public PusherException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionState state);

    public delegate void ErrorEventHandler(object sender, PusherException error);

    public class Pusher
    {
        static readonly HttpClient Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>
        /// The backend stand-in's base URL (e.g. http://127.0.0.1:5080), set by the device runner and the tests
        /// beside the app's BackendUrl.
        /// </summary>
        public static string ServerUrl { get; set; }

        readonly string applicationKey;
        readonly Dictionary<string, Channel> channels = new Dictionary<string, Channel>();
        CancellationTokenSource connection;
        TaskCompletionSource<ConnectionState> firstState;
        volatile string socketId;

        public Pusher(string applicationKey, PusherOptions options)
        {
            this.applicationKey = applicationKey;
        }

        public event ConnectionStateChangedEventHandler ConnectionStateChanged;

        public event ErrorEventHandler Error;

        string AppUrl => $"{ServerUrl?.TrimEnd('/')}/pusher/app/{Uri.EscapeDataString(applicationKey)}";

        /// <summary>Opens the connection; it reconnects by itself until DisconnectAsync. Completes with the first outcome.</summary>
        public Task<ConnectionState> ConnectAsync()
        {
            if (connection == null)
            {
                connection = new CancellationTokenSource();
                firstState = new TaskCompletionSource<ConnectionState>();
                var token = connection.Token;
                Task.Run(() => RunAsync(token));
            }
            return firstState.Task;
        }

        public Task DisconnectAsync()
        {
            if (connection != null)
            {
                SetState(ConnectionState.Disconnecting);
                connection.Cancel();
                connection = null;
                Dropped();
                SetState(ConnectionState.Disconnected);
            }
            return Task.CompletedTask;
        }

        /// <summary>Subscribes now when connected, otherwise as soon as the connection is up.</summary>
        public async Task<Channel> SubscribeAsync(string channelName)
        {
            Channel channel;
            lock (channels)
            {
                if (!channels.TryGetValue(channelName, out channel))
                {
                    channel = new Channel(this, channelName);
                    channels[channelName] = channel;
                }
            }
            if (socketId != null && !channel.IsSubscribed)
            {
                await SendAsync("subscribe", channel).ConfigureAwait(false);
            }
            return channel;
        }

        internal async Task UnsubscribeAsync(Channel channel)
        {
            lock (channels)
            {
                channels.Remove(channel.Name);
            }
            if (socketId != null && channel.IsSubscribed)
            {
                await SendAsync("unsubscribe", channel).ConfigureAwait(false);
            }
            channel.IsSubscribed = false;
        }

        async Task SendAsync(string action, Channel channel)
        {
            try
            {
                var body = new JObject { ["socket_id"] = socketId, ["channel"] = channel.Name }.ToString(Formatting.None);
                using (var response = await Http.PostAsync($"{AppUrl}/{action}", new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                }
                // A channel counts as subscribed once the POST succeeds, whereas the library waits
                // for the server's subscription_succeeded event.
                channel.IsSubscribed = action == "subscribe";
            }
            catch (Exception e)
            {
                RaiseError($"Could not {action} channel {channel.Name}", e);
            }
        }

        async Task RunAsync(CancellationToken cancel)
        {
            while (!cancel.IsCancellationRequested)
            {
                try
                {
                    SetState(ConnectionState.Connecting);
                    if (ServerUrl == null)
                    {
                        throw new InvalidOperationException("Pusher.ServerUrl is not set.");
                    }
                    using (var response = await Http.GetAsync(AppUrl, HttpCompletionOption.ResponseHeadersRead, cancel).ConfigureAwait(false))
                    using (cancel.Register(response.Dispose))
                    {
                        response.EnsureSuccessStatusCode();
                        var reader = new StreamReader(await response.Content.ReadAsStreamAsync().ConfigureAwait(false));
                        string data = null;
                        string line;
                        while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                        {
                            if (line.StartsWith("data: ", StringComparison.Ordinal))
                            {
                                data = line.Substring(6);
                            }
                            else if (line.Length == 0 && data != null)
                            {
                                Dispatch(JObject.Parse(data));
                                data = null;
                            }
                        }
                    }
                }
                catch (Exception e) when (!cancel.IsCancellationRequested)
                {
                    RaiseError("The connection failed", e);
                }
                catch (Exception)
                {
                    // Disconnected on purpose.
                }
                if (cancel.IsCancellationRequested)
                {
                    break;
                }
                Dropped();
                SetState(ConnectionState.Disconnected);
                firstState.TrySetResult(ConnectionState.Disconnected);
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(2), cancel).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        void Dropped()
        {
            socketId = null;
            lock (channels)
            {
                foreach (var channel in channels.Values)
                {
                    channel.IsSubscribed = false;
                }
            }
        }

        /// <summary>One message of the stream: {"event","channel","data"} where data is a JSON string.</summary>
        void Dispatch(JObject message)
        {
            var eventName = (string)message["event"];
            var data = (string)message["data"];
            if (eventName == "pusher:connection_established")
            {
                socketId = (string)JObject.Parse(data)["socket_id"];
                SetState(ConnectionState.Connected);
                firstState.TrySetResult(ConnectionState.Connected);
                List<Channel> pending;
                lock (channels)
                {
                    pending = channels.Values.ToList();
                }
                foreach (var channel in pending)
                {
                    _ = SendAsync("subscribe", channel);
                }
                return;
            }
            // Other pusher events, pusher:error among them, are dropped here, whereas the library
            // raises Error for pusher:error.
            if (eventName.StartsWith("pusher", StringComparison.Ordinal))
            {
                return;
            }
            Channel target;
            lock (channels)
            {
                channels.TryGetValue((string)message["channel"] ?? "", out target);
            }
            target?.Raise(eventName, data);
        }

        void SetState(ConnectionState state)
        {
            ConnectionStateChanged?.Invoke(this, state);
        }

        internal void RaiseError(string message, Exception inner)
        {
            Error?.Invoke(this, new PusherException(message, inner));
        }
    }

    public class Channel
    {
        readonly Pusher pusher;
        readonly Dictionary<string, List<Action<dynamic>>> listeners = new Dictionary<string, List<Action<dynamic>>>();

        internal Channel(Pusher pusher, string name)
        {
            this.pusher = pusher;
            Name = name;
        }

        /// <summary>
        /// Internal here, whereas the library's Channel exposes Name publicly.
        /// </summary>
        internal string Name { get; }

        public bool IsSubscribed { get; internal set; }

        /// <summary>The listener gets the event's data parsed as JSON (a JObject for an object), or the raw string.</summary>
        public void Bind(string eventName, Action<dynamic> listener)
        {
            lock (listeners)
            {
                if (!listeners.TryGetValue(eventName, out var list))
                {
                    listeners[eventName] = list = new List<Action<dynamic>>();
                }
                list.Add(listener);
            }
        }

        public void UnbindAll()
        {
            lock (listeners)
            {
                listeners.Clear();
            }
        }

        public Task UnsubscribeAsync() => pusher.UnsubscribeAsync(this);

        public void Unsubscribe()
        {
            _ = pusher.UnsubscribeAsync(this);
        }

        internal void Raise(string eventName, string data)
        {
            List<Action<dynamic>> bound;
            lock (listeners)
            {
                bound = listeners.TryGetValue(eventName, out var list) ? list.ToList() : new List<Action<dynamic>>();
            }
            object payload;
            try
            {
                payload = JToken.Parse(data);
            }
            catch (JsonException)
            {
                payload = data;
            }
            foreach (var listener in bound)
            {
                try
                {
                    listener(payload);
                }
                catch (Exception e)
                {
                    pusher.RaiseError($"A handler of {eventName} on {Name} failed", e);
                }
            }
        }
    }
}

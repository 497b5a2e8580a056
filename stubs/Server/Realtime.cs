// Stand-in for the realtime service (Pusher): clients hold one event stream (server-sent events) per connection,
// subscribe it to public channels, and get the events the backend triggers on those channels.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviRa.Server
{
    internal class Realtime
    {
        class Connection
        {
            public readonly HashSet<string> Channels = new HashSet<string>();
            public readonly Channel<string> Queue = System.Threading.Channels.Channel.CreateUnbounded<string>();
        }

        readonly ConcurrentDictionary<string, Connection> connections = new ConcurrentDictionary<string, Connection>();

        /// <summary>GET /pusher/app/{key}: the event stream of one connection.</summary>
        public async Task StreamAsync(HttpContext context, CancellationToken stopping)
        {
            var socketId = $"{Random.Shared.Next(100000, 999999)}.{Random.Shared.Next(100000, 999999)}";
            var connection = new Connection();
            connections[socketId] = connection;
            using var cancel = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted, stopping);
            try
            {
                context.Features.Get<IHttpResponseBodyFeature>()?.DisableBuffering();
                context.Response.ContentType = "text/event-stream";
                context.Response.Headers.CacheControl = "no-cache";
                // The data carries only socket_id, while a Pusher connection_established message
                // also gives activity_timeout.
                await WriteAsync(context, Frame("pusher:connection_established", null, new JObject { ["socket_id"] = socketId }.ToString(Formatting.None)), cancel.Token);
                while (!cancel.IsCancellationRequested)
                {
                    using var wait = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token);
                    wait.CancelAfter(TimeSpan.FromSeconds(20));
                    string frame;
                    try
                    {
                        frame = await connection.Queue.Reader.ReadAsync(wait.Token);
                    }
                    catch (OperationCanceledException) when (!cancel.IsCancellationRequested)
                    {
                        frame = ": ping\n\n";
                    }
                    await WriteAsync(context, frame, cancel.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                connections.TryRemove(socketId, out _);
            }
        }

        static async Task WriteAsync(HttpContext context, string frame, CancellationToken cancel)
        {
            await context.Response.WriteAsync(frame, cancel);
            await context.Response.Body.FlushAsync(cancel);
        }

        static string Frame(string eventName, string channel, string data) =>
            $"event: {eventName}\ndata: {new JObject { ["event"] = eventName, ["channel"] = channel, ["data"] = data }.ToString(Formatting.None)}\n\n";

        /// <summary>POST /pusher/app/{key}/subscribe and /unsubscribe; false when the socket is unknown.</summary>
        public bool Subscribe(string socketId, string channel, bool subscribe)
        {
            // Any channel name is subscribed here, including private- and presence- channels,
            // which Pusher admits only with an auth signature.
            if (socketId == null || channel == null || !connections.TryGetValue(socketId, out var connection))
            {
                return false;
            }
            lock (connection.Channels)
            {
                if (subscribe)
                {
                    connection.Channels.Add(channel);
                }
                else
                {
                    connection.Channels.Remove(channel);
                }
            }
            if (subscribe)
            {
                connection.Queue.Writer.TryWrite(Frame("pusher_internal:subscription_succeeded", channel, "{}"));
            }
            return true;
        }

        public void Trigger(string channel, string eventName, JObject data)
        {
            var frame = Frame(eventName, channel, data.ToString(Formatting.None));
            foreach (var connection in connections.Values)
            {
                bool subscribed;
                lock (connection.Channels)
                {
                    subscribed = connection.Channels.Contains(channel);
                }
                if (subscribed)
                {
                    connection.Queue.Writer.TryWrite(frame);
                }
            }
        }
    }
}

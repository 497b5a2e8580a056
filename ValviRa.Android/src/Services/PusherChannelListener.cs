/*
 * Keeps Pusher channel subscriptions that sync local stores when the server reports data changes.
 * InitPusher runs Init on the DependencyService instance, which connects only when a wedding
 * person id is set. It also subscribes, once per instance, to the "MainTabsLoaded" and "logout"
 * messages. "MainTabsLoaded" subscribes the wedding channel, whose data-change events sync the
 * store named in the event's entity field. "logout" drops both channels, disconnects and clears
 * the client.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using PusherClient;
using System;
using Xamarin.Forms;

using ValviRa.DataStore.Abstractions;
using FormsToolkit;
using ValviRa.Services;
using ValviRa.Model;
using ValviRa.Helpers;
using ValviRa.Model.Extensions;
using ValviRa.Interfaces;

[assembly: Dependency(typeof(ValviRa.Android.Services.PusherChannelListener))]
namespace ValviRa.Android.Services
{
    public class PusherChannelListener : IPusherChannelListener
    {
        static StoreManager storeManager = null;
        /// <summary>
        /// Resolved once and cast; a registered IStoreManager that is not a StoreManager leaves
        /// this null.
        /// </summary>
        static StoreManager StoreManager =>
            storeManager ?? (storeManager = DependencyService.Get<IStoreManager>() as StoreManager);

        Pusher pusher;
        Channel weddingUpdatesChannel;
        Channel conversationChannel;
        bool messagesSubscribed;

        static PusherChannelListener listener;
        /// <summary>
        /// InitPusher goes through the DependencyService instance, so the static entry point and
        /// the instance methods called by shared code share one client and one set of channels.
        /// </summary>
        static PusherChannelListener Listener =>
            listener ?? (listener = DependencyService.Get<IPusherChannelListener>() as PusherChannelListener);

        public static void InitPusher()
        {
            Listener.Init();
        }

        void Init()
        {
            // Without a wedding person id no client is created, and later subscribe calls find
            // pusher null and subscribe nothing.
            if (!string.IsNullOrEmpty(Settings.WeddingPersonId))
            {
                pusher = new Pusher("PUSHER_APP_KEY", new PusherOptions() { Encrypted = true });
                pusher.ConnectionStateChanged += Pusher_ConnectionStateChanged;
                pusher.Error += Pusher_Error;
                pusher.ConnectAsync();
            }

            // Init is re-entered whenever pusher is null, so these subscriptions are added only
            // on the first call.
            if (messagesSubscribed)
            {
                return;
            }
            messagesSubscribed = true;
            MessagingService.Current.Subscribe("MainTabsLoaded", (sender) =>
            {
                SubscribeWedding();
            });
            MessagingService.Current.Subscribe("logout", (sender) =>
            {
                UnsubscribeWedding();
            });
        }

        private static void Pusher_Error(object sender, PusherException error) { }
        private static void Pusher_ConnectionStateChanged(object sender, ConnectionState state) { }

        /// <summary>
        /// Runs on every "MainTabsLoaded" message; Init creates a new client if logout has cleared
        /// it.
        /// </summary>
        private async void SubscribeWedding()
        {
            if (pusher == null)
            {
                Init();
            }

            // Drops any earlier wedding channel first, so repeated tab loads leave one binding
            // instead of stacking handlers.
            if (weddingUpdatesChannel?.IsSubscribed == true)
            {
                await weddingUpdatesChannel.UnsubscribeAsync();
            }

            if (Settings.WeddingPersonId != null && pusher != null)
            {
                weddingUpdatesChannel = await pusher.SubscribeAsync(Settings.WeddingPersonId);

                weddingUpdatesChannel.Bind("data-change", async (dynamic data) =>
                {
                    JObject o = data as JObject;
                    if (o != null)
                    {
                        // The entity field names what to sync; a payload without it passes null to
                        // SyncStoreAsync.
                        await StoreManager.SyncStoreAsync(o["entity"]?.ToString()).ConfigureAwait(false);
                    }
                });
            }
        }

        /// <summary>
        /// The conversation channel is dropped here too, because its client is disconnected right
        /// after.
        /// </summary>
        private async void UnsubscribeWedding()
        {
            if (pusher != null)
            {
                if (weddingUpdatesChannel != null)
                {
                    await weddingUpdatesChannel.UnsubscribeAsync();
                    weddingUpdatesChannel = null;
                }

                if (conversationChannel != null)
                {
                    await conversationChannel.UnsubscribeAsync();
                    conversationChannel = null;
                }

                await (pusher?.DisconnectAsync() ?? System.Threading.Tasks.Task.CompletedTask);
                // Cleared so the next SubscribeWedding or SubscribeConversation creates a fresh
                // client through Init.
                pusher = null;
            }
        }

        public async void SubscribeConversation(string conversationId)
        {
            // Only one conversation channel is kept; the previous one is released before the new
            // subscription.
            UnsubscribeConversation();

            if (pusher == null)
            {
                Init();
            }

            // Still null when no wedding person id is set, and then nothing is subscribed.
            if (pusher != null)
            {
                conversationChannel = await pusher.SubscribeAsync(conversationId);

                conversationChannel.Bind("data-change", async (dynamic data) =>
                {
                    JObject o = data as JObject;
                    if (o != null)
                    {
                        // Any JObject payload triggers a full chat item sync; its contents are not
                        // read.
                        await StoreManager.ChatItemStore.SyncAsync(false).ConfigureAwait(false);
                    }
                });
            }
        }

        public void UnsubscribeConversation()
        {
            if (conversationChannel != null)
            {
                // Handlers are removed before unsubscribing, so no late event triggers a chat sync
                // for a conversation that was left.
                conversationChannel.UnbindAll();
                conversationChannel.Unsubscribe();
                conversationChannel = null;
            }
        }
    }
}

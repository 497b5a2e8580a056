// Stand-in for Android's notifications (Mono.Android, Android.App): channels, the notification builder, the
// notification shade, and pending intents that start an activity. A posted notification is listed in
// NotificationManager.Active and raised through NotificationManager.Posted, which the screen prints; the user's
// tap (NotificationManager.Open) sends its content intent, as the system does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4,
    }

    [Register("android/app/NotificationChannel", DoNotGenerateAcw = true)]
    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }
    }

    [Register("android/app/Notification", DoNotGenerateAcw = true)]
    public sealed class Notification : Java.Lang.Object
    {
        Notification()
        {
        }

        public string ChannelId { get; private set; }

        public int SmallIcon { get; private set; }

        public string ContentTitle { get; private set; }

        public string ContentText { get; private set; }

        public PendingIntent ContentIntent { get; private set; }

        public bool AutoCancel { get; private set; }

        public override string ToString() => ContentTitle + ": " + ContentText;

        [Register("android/app/Notification$Builder", DoNotGenerateAcw = true)]
        public sealed class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.ContentText = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Notification Build() => notification;
        }
    }

    /// <summary>The device's notification shade.</summary>
    [Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
    public sealed class NotificationManager : Java.Lang.Object
    {
        static readonly NotificationManager device = new NotificationManager();

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly List<KeyValuePair<int, Notification>> active = new List<KeyValuePair<int, Notification>>();

        NotificationManager()
        {
        }

        /// <summary>Raised with the id and the notification each time the app posts one.</summary>
        public static event Action<int, Notification> Posted;

        public static NotificationManager FromContext(Context context) => device;

        /// <summary>The notifications in the shade, by id, oldest first.</summary>
        public static IReadOnlyList<KeyValuePair<int, Notification>> Active
        {
            get
            {
                lock (device.active)
                {
                    return device.active.ToList();
                }
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
            {
                channels[channel.Id] = channel;
            }
        }

        /// <summary>Posts a notification; one with the same id is replaced.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (active)
            {
                active.RemoveAll(n => n.Key == id);
                active.Add(new KeyValuePair<int, Notification>(id, notification));
            }
            Posted?.Invoke(id, notification);
        }

        /// <summary>The user taps the notification: its content intent is sent, and an auto-cancel one leaves the shade.</summary>
        public static void Open(int id)
        {
            Notification notification;
            lock (device.active)
            {
                notification = device.active.FirstOrDefault(n => n.Key == id).Value;
                if (notification?.AutoCancel == true)
                    device.active.RemoveAll(n => n.Key == id);
            }
            notification?.ContentIntent?.Send();
        }
    }

    public sealed partial class PendingIntent
    {
        /// <summary>A pending intent that starts an activity; it shares the table of GetBroadcast, the component tells them apart.</summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            GetBroadcast(context, requestCode, intent, flags);
    }
}

using Android.App;
using Android.Content;

namespace ValviRa.Android
{
    /// <summary>
    /// Receives the reminder alarms MainActivity sets in OnStop and posts their message as a
    /// notification. A tap opens MainActivity with the same extras, so OnNewIntent can open the
    /// task or payment they name.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class LocalNotificationPublisher : BroadcastReceiver
    {
        const string ChannelId = "reminders";

        public override void OnReceive(Context context, Intent intent)
        {
            var message = intent.Extras?.GetString("message");
            var entity = intent.Extras?.GetString("entity");
            var objectId = intent.Extras?.GetString("objectId");

            var openIntent = new Intent(context, typeof(MainActivity));
            openIntent.PutExtra("message", message);
            openIntent.PutExtra("entity", entity);
            openIntent.PutExtra("objectId", objectId);

            // One id per reminder, used as the request code too: pending intents that differ only
            // in their extras would otherwise share one, and every tap would open the latest.
            var id = (entity + objectId).GetHashCode();
            var contentIntent = PendingIntent.GetActivity(context, id, openIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var manager = NotificationManager.FromContext(context);
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26)
            {
                manager.CreateNotificationChannel(new NotificationChannel(ChannelId, "Reminders", NotificationImportance.Default));
            }

            var notification = new Notification.Builder(context, ChannelId)
                .SetSmallIcon(Resource.Drawable.ic_stat_name)
                .SetContentTitle("ValviRa")
                .SetContentText(message)
                .SetContentIntent(contentIntent)
                .SetAutoCancel(true)
                .Build();
            manager.Notify(id, notification);
        }
    }
}

// Stand-in for Plugin.Toasts (Toasts.Forms.Plugin): a toast is raised through ToastNotification.Shown,
// which the screen prints.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public interface IToastNotificator
    {
        Task<INotificationResult> Notify(NotificationOptions options);
    }

    public interface INotificationResult
    {
    }

    public class NotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class PlatformOptions
    {
        public int SmallIconDrawable { get; set; }
    }

    public class ToastNotification : IToastNotificator
    {
        /// <summary>
        /// Raised for every toast the app shows; the screen prints it.
        /// </summary>
        public static event Action<NotificationOptions> Shown;

        public static void Init(Android.Content.Context context, PlatformOptions options)
        {
        }

        public Task<INotificationResult> Notify(NotificationOptions options)
        {
            Shown?.Invoke(options);
            return Task.FromResult<INotificationResult>(new NotificationResult());
        }

        class NotificationResult : INotificationResult
        {
        }
    }
}

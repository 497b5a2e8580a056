/*
 * Opens the system calendar's insert-event screen, pre-filled with a task's name, its start time
 * and, when a real vendor is given, the vendor's name as location.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using ValviRa.Model.Extensions;
using ValviRa.Services;
using Task = ValviRa.Model.Task;

[assembly: Xamarin.Forms.Dependency(typeof(ValviRa.Android.Services.CalendarService))]
namespace ValviRa.Android.Services
{
    public class CalendarService : ICalendarService
    {
        public void AddCalendarEvent(Task task, ValviRa.Model.Vendor vendor)
        {
            // A task without a due date falls back to today.
            var date = task.DueDate ?? DateTimeOffset.Now;
            // The time of day is replaced, so a due time of 18:45 becomes 10:00 on the same day.
            // date.Date drops the offset, so the result is converted back as local time.
            date = date.Date + new TimeSpan(10, 0, 0); // add it on the first day, at 10am

            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetType("vnd.android.cursor.item/event");
            intent.PutExtra("title", task.Name);
            intent.PutExtra("beginTime", date.ToUnixTimeMilliseconds());
            intent.PutExtra("allDay", false);
            intent.PutExtra("description", "from ValviRa");
            // Stub vendors get no location.
            if (vendor != null && !vendor.IsStubVendor())
                intent.PutExtra("eventLocation", vendor.Name);
            MainActivity.Instance.StartActivity(intent);
        }
    }
}

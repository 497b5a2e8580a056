/*
 * Adds a calendar event built from a model Task together with a vendor.
 */
using System.Threading.Tasks;
using Task = ValviRa.Model.Task;

namespace ValviRa.Services
{
	public interface ICalendarService
	{
        void AddCalendarEvent(Task task, Model.Vendor vendor);
    }
}

/*
 * Reads the notes tied to a task, a vendor or both, and merges the two queries into one list. It
 * is registered with DependencyService so callers get it through INoteStore.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using NoteModel = ValviRa.Model.Note;
using TaskModel = ValviRa.Model.Task;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.NoteStore))]
namespace ValviRa.DataStore.Azure
{
    public class NoteStore : BaseStore<NoteModel>, INoteStore
    {
        protected override string Identifier => "Note";

        /// <summary>
        /// Either argument may be null to skip that query, and with both null the result is empty.
        /// A note matching both the task and the vendor appears once, as far as NoteModel equality
        /// counts the two copies as the same. The HashSet gives the returned list no defined order.
        /// </summary>
        public async Task<List<NoteModel>> GetNotesForTaskOrVendorAsync(TaskModel task, Vendor vendor)
        {
            var noteSet = new HashSet<NoteModel>();

            if (task != null)
            {
                var taskNotes = await Table.Where(x => x.TaskId == task.Id).ToListAsync().ConfigureAwait(false);

                noteSet.UnionWith(taskNotes);
            }

            if (vendor != null)
            {
                var vendorNotes = await GetNotesForVendorAsync(vendor);

                noteSet.UnionWith(vendorNotes);
            }

            return noteSet.ToList();
        }

        /// <summary>
        /// Filters on VendorId alone; GetNotesForTaskOrVendorAsync reuses it for its vendor half.
        /// </summary>
        public async Task<List<NoteModel>> GetNotesForVendorAsync(Vendor vendor)
        {
            return await Table.Where(x => x.VendorId == vendor.Id)
                .ToListAsync()
                .ConfigureAwait(false);
        }
    }
}

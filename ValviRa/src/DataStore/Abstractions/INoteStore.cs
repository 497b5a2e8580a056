/*
 * Declares note queries on top of the shared IBaseStore operations: notes for a vendor, or for a
 * task or a vendor.
 */
using System.Collections.Generic;
using System.Threading.Tasks; 
using Task = ValviRa.Model.Task;

namespace ValviRa.DataStore.Abstractions
{
    public interface INoteStore : IBaseStore<Model.Note>
    {
        Task<List<Model.Note>> GetNotesForTaskOrVendorAsync(Task task, Model.Vendor vendor);
        Task<List<Model.Note>> GetNotesForVendorAsync(Model.Vendor vendor);
    }
}

/*
 * Reads contacts as GuestPerson objects; the optional filter parameter defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.Services {
    public interface IContactService {
        Task<IEnumerable<GuestPerson>> GetContactListAsync (System.Func<GuestPerson, bool> filter = null);
    }
}

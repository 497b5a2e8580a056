/*
 * Adds role lookups to the base store: roles for a wedding, shaped by two flags, or one role by
 * its weddingRole string.
 */
using System.Collections.Generic;
using System.Threading.Tasks; 
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
	public interface IRoleStore : IBaseStore<Role>
	{
		Task<IList<Role>> GetItemsForWeddingAsync(Wedding wedding, bool isCurrentUsersRole, bool isCreatingWedding);
        Task<Role> GetRoleAsync(string weddingRole);
    }
}

/*
 * Loads wedding roles and fits them to the current wedding by passing the wedding's Name1 and
 * Name2 to FixNames on each role. The list method can also stamp each role with a flag for the
 * current user's role. The single-role lookup takes its wedding from Settings.WeddingId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Helpers;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.RoleStore))]
namespace ValviRa.DataStore.Azure
{
    public class RoleStore : BaseStore<Role>, IRoleStore
    {
        protected override string Identifier => "Role";

        public async Task<IList<Role>> GetItemsForWeddingAsync(Wedding wedding, bool isCurrentUsersRole, bool isCreatingWedding)
        {
            // If this first call, with false, returns fewer than 10 roles, the list is fetched
            // again with true and that result replaces it.
            var roles = (await GetItemsAsync(false)).ToList();

            if (roles.Count < 10)
            {
                roles = (await GetItemsAsync(true)).ToList();
            }

            // Without a wedding, roles come back unchanged and each keeps its existing
            // IsCurrentUsersRole. With a wedding, every role gets the same flag value.
            if (wedding != null)
            {
                foreach (var role in roles)
                {
                    role.FixNames(wedding.Name1, wedding.Name2);

                    role.IsCurrentUsersRole = isCurrentUsersRole;
                }
            }

            return roles;
        }

        public async Task<Role> GetRoleAsync(string weddingRole)
        {
            // The store is initialized before Table and the wedding store are queried.
            await InitializeStore().ConfigureAwait(false);

            // The wedding may be null, and FixNames then gets null for both names.
            var wedding = await StoreManager.WeddingStore.GetItemAsync(Settings.WeddingId, false);

            var roles = await Table
                .Where(s => s.Name == weddingRole)
                .ToListAsync()
                .ConfigureAwait(false);

            if (roles == null || roles.Count == 0)
            {
                return null;
            }

            // When several roles share the name, only the first one returned is used.
            var role = roles[0];
            role.FixNames(wedding?.Name1, wedding?.Name2);

            return role;
        }
    }
}

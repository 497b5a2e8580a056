/*
 * Contract for a store that can sync, optionally forced, returning a bool.
 */
using System.Threading.Tasks;

namespace ValviRa.DataStore.Abstractions
{
	public interface ISyncingStore
	{
        Task<bool> SyncAsync(bool force=false);
	}
}

using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// The weddings the account can load; the current one is Settings.WeddingId.
    /// </summary>
    public interface IWeddingStore : IBaseStore<Wedding>
    {
    }
}

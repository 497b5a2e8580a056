using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// Guest events of the wedding, such as the ceremony and the reception.
    /// </summary>
    public interface IGuestEventStore : IBaseStore<GuestEvent>
    {
    }
}

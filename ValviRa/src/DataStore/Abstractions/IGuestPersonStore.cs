using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// Guests as people; parties link them to events.
    /// </summary>
    public interface IGuestPersonStore : IBaseStore<GuestPerson>
    {
    }
}

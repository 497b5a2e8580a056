using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// Categories that file vendor types and tasks.
    /// </summary>
    public interface ICategoryStore : IBaseStore<Category>
    {
    }
}

using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// What the user did with directory businesses; pushed, then dropped locally.
    /// </summary>
    public interface IBusinessLookupEventLogStore : IBaseLogStore<BusinessLookupEventLog>
    {
    }
}

using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    /// <summary>
    /// Usage log kept on the device until it is sent.
    /// </summary>
    public interface IUsageLogEntryStore : IBaseLogStore<UsageLogEntry>
    {
    }
}

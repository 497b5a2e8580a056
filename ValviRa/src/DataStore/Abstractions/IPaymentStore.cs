/*
 * Extends the base payment store with a per-vendor payment list, paid and unpaid counts, and
 * single next or last payment lookups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviRa.Model;

namespace ValviRa.DataStore.Abstractions
{
    public interface IPaymentStore : IBaseStore<Payment>
	{
        Task<List<Payment>> GetPaymentsForVendorAsync(Vendor vendor);
        Task<int> GetUnpaidPaymentCountAsync();
        Task<int> GetPaidPaymentCountAsync();
        Task<Payment> GetNextPaymentAsync(bool inFuture = false);
        Task<Payment> GetLastPaymentAsync();
	}
}

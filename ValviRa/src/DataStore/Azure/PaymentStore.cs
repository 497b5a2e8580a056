/*
 * Queries the Payment table for per-vendor lists, counts of paid and unpaid payments, and the next
 * payment due or the last one completed. Every query filters on the Completed flag or on VendorId.
 * Each is awaited with ConfigureAwait(false), so the code after an await does not return to the
 * caller's synchronization context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviRa.DataStore.Abstractions;
using ValviRa.Model;
using Xamarin.Forms;

[assembly: Dependency(typeof(ValviRa.DataStore.Azure.PaymentStore))]
namespace ValviRa.DataStore.Azure
{
    public class PaymentStore : BaseStore<Payment>, IPaymentStore
    {
        protected override string Identifier => "Payment";

        public async Task<List<Payment>> GetPaymentsForVendorAsync(Vendor vendor)
        {
            // A null vendor gives an empty list without touching the table.
            return vendor == null
                ? new List<Payment>()
                : await Table.Where(s => s.VendorId == vendor.Id).ToListAsync().ConfigureAwait(false);
        }

        public async Task<int> GetUnpaidPaymentCountAsync()
        {
            // Loads every unpaid row and counts them in memory; the paid count below works the
            // same way.
            var payments = await Table.Where(x => x.Completed == false).ToListAsync().ConfigureAwait(false);

            return payments.Count;
        }

        public async Task<int> GetPaidPaymentCountAsync()
        {
            var payments = await Table.Where(x => x.Completed).ToListAsync().ConfigureAwait(false);

            return payments.Count;
        }

        public async Task<Payment> GetNextPaymentAsync(bool inFuture = false)
        {
            var payments = Table.Where(x => !x.Completed);

            // Example: with unpaid payments due yesterday and next week, the default returns
            // yesterday's payment and inFuture returns next week's. The current time is read when
            // this filter is built.
            if (inFuture)
            {
                payments = payments.Where(x => x.DueDate > System.DateTimeOffset.Now);
            }
            payments = payments.OrderBy(x => x.DueDate).Take(1);

            var items = await payments.ToListAsync().ConfigureAwait(false);

            // Null when no payment qualifies.
            return items.FirstOrDefault();
        }

        public async Task<Payment> GetLastPaymentAsync()
        {
            // Picks the completed payment with the latest DateCompleted, or null when none is
            // completed.
            var payments = Table
                .Where(x => x.Completed)
                .OrderByDescending(x => x.DateCompleted)
                .Take(1);

            var items = await payments.ToListAsync().ConfigureAwait(false);

            return items.FirstOrDefault();
        }
    }
}

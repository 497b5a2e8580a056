/*
 * Groups payments under a string key and computes due state and money totals over the group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValviRa.Model.Extensions;
using MvvmHelpers;

namespace ValviRa.Model
{
    public class PaymentGrouping : Grouping<string, Payment>
    {
        public PaymentGrouping(string key, IEnumerable<Payment> payments) : base(key, payments)
        {
        }

        public bool IsPastDue
        {
            get
            {
                // Past-due applies only to groupings that are not by vendor or type, and it looks
                // at the first payment alone. An empty group is never past due.
                return !IsByVendorOrByType && Count > 0 && Items[0].IsPastDue();
            }
        }

        public bool IsByVendorOrByType { get; set; }
        /// <summary>
        /// Recomputed on each read, with null amounts counted as zero. Amounts of 100 (completed),
        /// 50 and null give TotalAmount 150, TotalPaid 100 and TotalBalance 50.
        /// </summary>
        public decimal TotalAmount { get => Items.Sum(payment => payment.Amount.GetValueOrDefault()); }
        public decimal TotalPaid { get => Items.Where(payment => payment.Completed).Sum(payment => payment.Amount.GetValueOrDefault()); }
        public decimal TotalBalance { get => TotalAmount - TotalPaid; }
    }
}

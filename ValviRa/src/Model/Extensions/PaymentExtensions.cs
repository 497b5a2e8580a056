/*
 * Extension methods for payments. They toggle a payment's completed state and save it through the
 * store manager, and they build the grouped lists shown on payment screens. Each FilterAndGroupBy
 * method filters and sorts the payments, groups them under a header key, and wraps each group in a
 * PaymentGrouping. Every one of these methods then puts a "Spending Summary" group holding a
 * single placeholder payment at index 0, so the result always has at least one group, even for an
 * empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using MvvmHelpers;
using ValviRa.DataStore.Abstractions;
using Xamarin.Forms;

namespace ValviRa.Model.Extensions
{
    public static class PaymentExtensions
    {
        /// <summary>
        /// The first matching rule wins: past-due payments share one "Past due" header, a due date
        /// equal to today's date reads "Due today", and any other payment is headed by its
        /// formatted due date.
        /// </summary>
        static string PaymentsByDateGroupHeaderText(this Payment payment)
        {
            if (payment.IsPastDue())
            {
                return "Past due";
            }

            if (payment.DueDate == DateTimeOffset.Now.Date)
            {
                return "Due today";
            }

            return payment.GetDisplayDueDate();
        }

        static string PaymentsByPaidDateGroupHeaderText(this Payment payment)
        {
            if (payment != null)
            {
                if (payment.PaidDate.HasValue)
                {
                    // The "D" format is the culture's long date pattern. Payments without a paid
                    // date return null and end up together in a null-keyed group.
                    return payment.PaidDate.Value.ToString("D");
                }
            }

            return null;
        }

        /// <summary>
        /// Flips Completed and stamps both DateCompleted and PaidDate with today's date, or clears
        /// both when the payment is un-completed. These in-memory changes stay in place even when
        /// no store manager is registered or UpdateAsync returns false. In those cases no message
        /// is sent and nothing is pushed.
        /// </summary>
        public static async System.Threading.Tasks.Task ChangeCompletedStateAsync(this Payment payment, bool notifyViews = true)
        {
            if (payment == null)
            {
                return;
            }

            var storeManager = DependencyService.Get<IStoreManager>();

            payment.Completed = !payment.Completed;

            if (payment.Completed)
            {
                payment.DateCompleted = DateTime.Now.Date;
                payment.PaidDate = payment.DateCompleted;
            }
            else
            {
                payment.DateCompleted = null;
                payment.PaidDate = null;
            }

            if (storeManager != null && await storeManager.PaymentStore.UpdateAsync(payment))
            {
                // Pass notifyViews as false to skip the "Payment_list_changed" message while still
                // pushing the change.
                if (notifyViews)
                {
                    MessagingService.Current.SendMessage("Payment_list_changed");
                }
                await storeManager.PushAsync();
            }
        }

        public static IEnumerable<Grouping<string, Payment>> FilterAndGroupByDate(this IList<Payment> payments)
        {
            // Only payments that are still open are kept. They are ordered by due date and then by
            // name before grouping, and GroupBy keeps that order inside each group.
            var paymentGroups = payments.Where(payment => !payment.Completed)
                                        .OrderBy(payment => payment.DueDate)
                                        .ThenBy(payment => payment.Name)
                                        .GroupBy(payment => PaymentsByDateGroupHeaderText(payment))
                                        .Select(paymentGroup => new PaymentGrouping(paymentGroup.Key, paymentGroup))
                                        .ToList();

            InsertPaymentHeaderSection(paymentGroups);

            return paymentGroups;
        }

        public static IEnumerable<Grouping<string, Payment>> FilterAndGroupByType(this IList<Payment> payments)
        {
            // Completed payments are kept here. Sorting on Completed puts open payments (false)
            // before paid ones (true) within each vendor type.
            var paymentGroups = payments.OrderBy(payment => payment.VendorTypeName)
                                        .ThenBy(payment => payment.Completed)
                                        .ThenBy(payment => payment.DueDate)
                                        .ThenBy(payment => payment.Name)
                                        .GroupBy(payment => payment.VendorTypeName)
                                        .Select(paymentGroup => new PaymentGrouping(paymentGroup.Key, paymentGroup) { IsByVendorOrByType = true })
                                        .ToList();

            InsertPaymentHeaderSection(paymentGroups);

            return paymentGroups;
        }

        public static IEnumerable<Grouping<string, Payment>> FilterAndGroupByVendor(this IList<Payment> payments)
        {
            // Payments are grouped by Name, so every payment sharing a name forms one vendor
            // section, with open payments first and then by due date.
            var paymentGroups = payments.OrderBy(payment => payment.Name)
                                        .ThenBy(payment => payment.Completed)
                                        .ThenBy(payment => payment.DueDate)
                                        .GroupBy(payment => payment.Name)
                                        .Select(paymentGroup => new PaymentGrouping(paymentGroup.Key, paymentGroup) { IsByVendorOrByType = true })
                                        .ToList();

            InsertPaymentHeaderSection(paymentGroups);

            return paymentGroups;
        }

        public static IEnumerable<Grouping<string, Payment>> FilterAndGroupByPaidDate(this IList<Payment> payments)
        {
            // Only completed payments are kept, newest completion first, so the latest paid-date
            // group comes right after the summary header.
            var paymentGroups = payments.Where(payment => payment.Completed)
                                        .OrderByDescending(payment => payment.DateCompleted)
                                        .GroupBy(payment => PaymentsByPaidDateGroupHeaderText(payment))
                                        .Select(paymentGroup => new PaymentGrouping(paymentGroup.Key, paymentGroup))
                                        .ToList();

            InsertPaymentHeaderSection(paymentGroups);

            return paymentGroups;
        }

        /// <summary>
        /// The placeholder payment carries only IsHeaderPlaceholder, so whatever renders the list
        /// can recognise it and show the summary instead of a payment row.
        /// </summary>
        private static void InsertPaymentHeaderSection(IList<PaymentGrouping> paymentGroups)
        {
            var payments = new List<Payment>();
            var paymentHeader = new Payment
            {
                IsHeaderPlaceholder = true
            };

            payments.Add(paymentHeader);
            var pg = new PaymentGrouping("Spending Summary", payments);

            // Add header payment group at top
            paymentGroups.Insert(0, pg);
        }
    }
}

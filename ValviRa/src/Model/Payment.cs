/*
 * Extends Task with payment fields, so a payment also carries the task's name, due date, vendor
 * and completion flag. PaymentGrouping sums Amount over payments whose inherited Completed flag is
 * set to get the paid total. Each payment field raises a change notification through SetProperty.
 */
using System;
using Newtonsoft.Json;

namespace ValviRa.Model
{
    public class Payment : Task
    {   
        /// <summary>
        /// Nullable; grouping totals treat a missing amount as zero.
        /// </summary>
        private decimal? amount;

        [JsonProperty(PropertyName = "amount")]
        public decimal? Amount
        {
            get => amount;
            set => SetProperty(ref amount, value);
        }

        private string kind;

        [JsonProperty(PropertyName = "kind")]
        public string Kind
        {
            get => kind;
            set => SetProperty(ref kind, value);
        }

        private string memo;
        [JsonProperty(PropertyName = "memo")]
        public string Memo
        {
            get => memo;
            set => SetProperty(ref memo, value);
        }

        private string method;

        [JsonProperty(PropertyName = "method")]
        public string Method
        {
            get => method;
            set => SetProperty(ref method, value);
        }

        private DateTimeOffset? paidDate;

        [JsonProperty(PropertyName = "paidDate")]
        public DateTimeOffset? PaidDate
        {
            get => paidDate;
            set => SetProperty(ref paidDate, value);
        }

	    private string payee;

	    [JsonProperty(PropertyName = "payee")]
	    public string Payee
	    {
		    get => payee;
		    set => SetProperty(ref payee, value);
	    }

        private bool isHeaderPlaceholder;

        /// <summary>
        /// Not serialized, so it exists only in memory and is never sent with the payment.
        /// </summary>
        [JsonIgnore]
        public bool IsHeaderPlaceholder
        {
            get => isHeaderPlaceholder;
            set => SetProperty(ref isHeaderPlaceholder, value);
        }
    }
}

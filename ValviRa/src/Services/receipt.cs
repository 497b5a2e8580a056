/*
 * Request and empty response shapes for the verifyreceipt API call. receiptData is serialized
 * under the JSON name "receipt-data", while the other properties keep their own names.
 */
using Newtonsoft.Json;

namespace ValviRa.Services
{
    public class VerifyReceiptRequest
    {
        public string weddingId { get; set; }

        public string deviceId { get; set; }

        [JsonProperty("receipt-data")]
        public string receiptData { get; set; }

        public string productId { get; set; }

        public string transactionId { get; set; }

        public int? totalSecondsUsed { get; set; }

        public string platform { get; set; }
    }

    public class VerifyReceiptResponse
    {
    }
}

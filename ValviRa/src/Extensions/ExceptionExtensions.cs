using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValviRa.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The text of the server's {"error": "..."} reply carried by a failed call. Returns null
        /// for any other exception or reply, so callers can fall back to their own message.
        /// </summary>
        public static async Task<string> ErrorResponseMessageAsync(this Exception exception)
        {
            string message = null;
            var response = (exception as MobileServiceInvalidOperationException)?.Response;

            if (response?.Content != null)
            {
                try
                {
                    var body = await response.Content.ReadAsStringAsync();
                    message = (string)JObject.Parse(body)["error"];
                }
                catch (JsonException)
                {
                }
            }

            return message;
        }
    }
}

using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ValviRa.Helpers;

namespace ValviRa.Services
{
    /// <summary>
    /// Sends the loaded wedding with every request to the backend, in the header X-Wedding-Id, so
    /// the server scopes its rows to that wedding. No header goes out while no wedding is loaded.
    /// </summary>
    public class WeddingIdRequestHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(Settings.WeddingId))
            {
                request.Headers.Add("X-Wedding-Id", Settings.WeddingId);
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}

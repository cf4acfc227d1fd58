/*
 * Answers every request routed to it with a 301 redirect to the request URI with a fixed path
 * appended.
 */
namespace USBMasterRestService
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    public class RedirectHandler : HttpMessageHandler
    {
        private readonly string _redirectPath;

        public RedirectHandler(string redirectPath)
        {
            this._redirectPath = redirectPath;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var redirectUri = request.RequestUri.OriginalString + this._redirectPath;

            var response = request.CreateResponse(HttpStatusCode.MovedPermanently);
            response.Headers.Location = new Uri(redirectUri);

            // Returns an already completed task, since no asynchronous work is needed.
            var result = new TaskCompletionSource<HttpResponseMessage>();
            result.SetResult(response);
            return result.Task;
        }
    }
}

/*
 * Adds a Usercontext header to each request passing through this handler, then forwards the
 * request to the HttpClientHandler it creates for itself.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;

namespace jalvibex.Client
{
    public class AddHeadersDelegatingHandler : DelegatingHandler
    {
        private readonly IAppDataService _appDataService;

        public AddHeadersDelegatingHandler(IAppDataService appDataService) : base(new HttpClientHandler())
        {
            _appDataService = appDataService;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {       
            // The id is read on every send, so a context switch takes effect on the next request.
            request.Headers.Add("Usercontext", _appDataService.UserContextId.ToString());
            return base.SendAsync(request, cancellationToken);
        }
    }
}

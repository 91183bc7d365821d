// Stand-in for Microsoft.Graph 4.x: the client as the maker's Graph library builds it (endpoint
// and authentication provider) and the exception a refused request throws. The requests
// themselves are answered by the maker's library stand-in (stubs/EVVEREL.Graph.Client).
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        /// <summary>
        /// Adds the credentials (the Authorization header) to a request.
        /// </summary>
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public class GraphServiceClient
    {
        public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
        {
            if (string.IsNullOrEmpty(baseUrl))
                throw new ArgumentNullException(nameof(baseUrl));
            BaseUrl = baseUrl.TrimEnd('/');
            AuthenticationProvider = authenticationProvider ?? throw new ArgumentNullException(nameof(authenticationProvider));
        }

        public string BaseUrl { get; private set; }

        public IAuthenticationProvider AuthenticationProvider { get; private set; }
    }

    /// <summary>
    /// The error body of a refused request.
    /// </summary>
    public class Error
    {
        public string Code { get; set; }

        public string Message { get; set; }
    }

    public class ServiceException : Exception
    {
        public ServiceException(Error error, HttpResponseHeaders responseHeaders, HttpStatusCode statusCode, Exception innerException = null)
            : base(error?.Message ?? error?.Code, innerException)
        {
            Error = error;
            ResponseHeaders = responseHeaders;
            StatusCode = statusCode;
        }

        public Error Error { get; private set; }

        public HttpResponseHeaders ResponseHeaders { get; private set; }

        public HttpStatusCode StatusCode { get; private set; }

        public override string ToString()
        {
            return $"Status Code: {StatusCode}{Environment.NewLine}{base.ToString()}";
        }
    }
}

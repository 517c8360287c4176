/*
 * Immutable GET request holding a URL and optional headers, which may be null. NetworkManager.Send
 * handles only this IHttpRequest type.
 */
using System.Collections.Generic;
using Duck.Http.Service;

namespace Brirovel.Core
{
    public class HttpGetRequest : IHttpRequest
    {
        public HttpGetRequest(string url, Dictionary<string, string> headers)
        {
            Url = url;
            Headers = headers;
        }

        public string Url { get; }
        public Dictionary<string, string> Headers { get; }
    }
}

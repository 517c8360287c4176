/*
 * Builds GET requests and sends them through one shared HttpClient. A success status passes the
 * body to onSuccess; any other status passes the status code and body to onError. Transport
 * failures report code 0 with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DraneTia;
using Duck.Http.Service;
using MileLio.Utils;

namespace Brirovel.Core
{
    public class NetworkManager : AutoSingletonMono<NetworkManager>
    {
        private static readonly HttpClient _client = new HttpClient();

        public IHttpRequest HttpGet(string url, Dictionary<string, string> headers)
        {
            // A relative path such as "items/list" is prefixed with Constants.URL_BASE, while an
            // absolute URI is kept as given.
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                url = Constants.URL_BASE + url;
            }
            return new HttpGetRequest(url, headers);
        }

        public async void Send(IHttpRequest request, Action<string> onSuccess, Action<int, string> onError)
        {
            // Any other IHttpRequest type makes this cast throw InvalidCastException before
            // anything is sent.
            var getRequest = (HttpGetRequest)request;
            using var message = new HttpRequestMessage(HttpMethod.Get, getRequest.Url);
            if (getRequest.Headers != null)
            {
                foreach (var header in getRequest.Headers)
                {
                    // The return value is ignored, so a header the request collection refuses is
                    // dropped without error.
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                using HttpResponseMessage response = await _client.SendAsync(message);
                string body = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                {
                    onSuccess?.Invoke(body);
                }
                else
                {
                    onError?.Invoke((int)response.StatusCode, body);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                // Only these two exception types are caught. Others, including most exceptions
                // thrown by the callbacks, escape this async void method.
                onError?.Invoke(0, e.Message);
            }
        }
    }
}

/*
 * Base for typed GET calls. A subclass supplies the URL and request, Send hands the request to
 * NetworkManager, and the JSON body is parsed into T or reported as a BasicError.
 */
using System;
using Brirovel.Core;
using Duck.Http.Service;
using MileLio.Utils;
using Newtonsoft.Json;

namespace Brirovel.Api
{
    public abstract class HttpApi<T> where T : IResponseData
    {
        protected abstract string ApiUrl { get; }

        protected abstract IHttpRequest GetHttpRequest();

        public void Send(Action<T> onSuccess, Action<BasicError> onError)
        {
            // GetHttpRequest must return an HttpGetRequest, because NetworkManager.Send casts the
            // request to that type.
            AutoSingletonMono<NetworkManager>.Instance.Send(GetHttpRequest(), body =>
            {
                T data;
                try
                {
                    data = JsonConvert.DeserializeObject<T>(body);
                }
                catch (JsonException e)
                {
                    // A body that is not valid JSON for T is reported with only a message, and no
                    // code is set.
                    onError?.Invoke(new BasicError { message = e.Message });
                    return;
                }
                onSuccess?.Invoke(data);
            }, (code, message) => onError?.Invoke(new BasicError { code = code, message = message }));
        }
    }
}

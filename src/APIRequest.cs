using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DraneTia;
using UnityEngine;

public static class APIRequest
{
    private static readonly HttpClient _httpClient = new HttpClient();

    public static Task Call(string url, string method, Action<string> onDone, Action<byte[]> onFail = null)
    {
        return Send(Constants.URL_BASE + url, method, null, onDone, onFail);
    }

    public static Task Call(string url, string method, string body, Action<string> onDone = null, Action<byte[]> onFail = null)
    {
        return Send(Constants.URL_BASE + url, method, body, onDone, onFail);
    }

    public static Task Call(string url, string urlParam, string method, string body, Action<string> onDone = null, Action<byte[]> onFail = null)
    {
        return Send(Constants.URL_BASE + url + urlParam, method, body, onDone, onFail);
    }

    public static Task CallKibana(string url, string urlParam, string method, string body, Action<string> onDone)
    {
        return Send(Constants.HOST_PRO_LOGGER + url + urlParam, method, body, onDone, null);
    }

    /// <summary>
    /// Runs on the caller's synchronization context, so callbacks come back on the main thread, and
    /// never before the call returns (a fast local answer would otherwise complete it at once); the
    /// request itself leaves at once, so one sent while the game quits still arrives.
    /// onDone gets the body of a successful answer; onFail, when given, gets the raw body of every
    /// answer, successful or not. As with a web request in Unity, the answer never comes back inside the
    /// call: a loopback answer can be complete before it is awaited, so the callbacks run a step later,
    /// while the request itself goes out at once (the position saved on quit still leaves).
    /// </summary>
    private static async Task Send(string url, string method, string body, Action<string> onDone, Action<byte[]> onFail)
    {
        byte[] data;
        bool isSuccess;
        try
        {
            using (var request = new HttpRequestMessage(new HttpMethod(method), url))
            {
                var token = GetAccessToken();
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
                if (!string.IsNullOrEmpty(body))
                {
                    request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                }
                using (var response = await _httpClient.SendAsync(request))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    isSuccess = response.IsSuccessStatusCode;
                    if (!isSuccess)
                    {
                        Debug.LogError($"API {method} {url} failed: {(int)response.StatusCode}");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"API {method} {url} error: {e.Message}");
            return;
        }

        await Task.Yield();
        try
        {
            if (isSuccess)
            {
                onDone?.Invoke(Encoding.UTF8.GetString(data));
            }
            onFail?.Invoke(data);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    private static string GetAccessToken()
    {
        var config = Singleton<Config>.IsActive ? Singleton<Config>.Instance : null;
        return config != null && config.UserData?.data != null ? config.AccessToken : string.Empty;
    }
}

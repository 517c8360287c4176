// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestTexture (engine not available here).
namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture(true) };
        }
    }
}

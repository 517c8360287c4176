// Stand-in for the unity-http package's Duck.Http.Service.IHttpRequest (package not available here).
namespace Duck.Http.Service
{
    public interface IHttpRequest
    {
    }
}

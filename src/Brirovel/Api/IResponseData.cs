/*
 * Marker interface with no members; HttpApi<T> accepts only response types that implement it.
 */
namespace Brirovel.Api
{
    public interface IResponseData
    {
    }
}

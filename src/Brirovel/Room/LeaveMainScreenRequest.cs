/*
 * Request type with no members; it serializes to an empty JSON object.
 */
namespace Brirovel.Room
{
    public class LeaveMainScreenRequest
    {
    }
}

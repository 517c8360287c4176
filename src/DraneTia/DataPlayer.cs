/*
 * Declares an empty DataPlayer class with no members.
 */
namespace DraneTia
{
    public class DataPlayer
    {
    }
}

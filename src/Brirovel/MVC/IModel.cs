/*
 * Marker interface with no members, used only as a type tag.
 */
namespace Brirovel.MVC
{
    public interface IModel
    {
    }
}

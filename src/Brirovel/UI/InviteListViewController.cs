/*
 * Specializes the generic list view for InviteInfo elements and adds no behavior of its own.
 */
using DraneTia;

namespace Brirovel.UI
{
    public class InviteListViewController : ListViewController<InviteInfo>
    {
        
    }
}

/*
 * Specializes the generic list view for ReleaseNoteInfo elements and adds no behavior of its own.
 */
using DraneTia;

namespace Brirovel.UI
{
    public class ReleaseNoteListViewController : ListViewController<ReleaseNoteInfo>
    {
        
    }
}

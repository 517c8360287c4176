// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster (engine not available here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
        // Nothing is drawn here, so a UI ray hits no graphic and appends nothing.
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}

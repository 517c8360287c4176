// Stand-in for EnhancedScroller's EnhancedScrollerCellView (asset not available here).
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        [NonSerialized] public int dataIndex;
        [NonSerialized] public int cellIndex;
        [NonSerialized] public bool active;
        internal EnhancedScrollerCellView prefab;
    }
}

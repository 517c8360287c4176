/*
 * Coordinates the map panels by rebuilding the canvas layout and clearing the highlights in both
 * the area and NPC lists.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class MapInfo : MonoBehaviour
{
    [SerializeField] RectTransform canvas;
    [SerializeField] AreaInMap areaInMap;
    [SerializeField] NpcInMap npcInMap;

    public void InitMapInfo(bool isDelay)
    {
        // On the first area click, the rebuild waits 0.1 seconds in a DOTween delayed call before
        // the layout is recalculated.
        if (isDelay)
        {
            DOVirtual.DelayedCall(0.1f, () =>
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(canvas);
            });
            return;
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(canvas);
    }

    public void ResetItem()
    {

        areaInMap.ResetItem();
        npcInMap.ResetItem();
    }
}

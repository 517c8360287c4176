/*
 * A scroller cell that passes its FriendData to the contained UIFriendRowView;
 * UIFriend.GetCellView calls SetData for each displayed row.
 */
using UnityEngine;
using UnityEngine.UI;
using DraneTia.APIDataType;
using Brirovel.Common;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Linq;
using DG.Tweening;

public class UIFriendCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    [SerializeField] UIFriendRowView row;

    public void SetData(FriendData uIFriendData)
    {
        row.SetData(uIFriendData);
    }

    

}

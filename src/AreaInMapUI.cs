/*
 * Shows one area entry in the list. InitInfo fills in its name, stores its map position and wires
 * its button. ResetItem swaps the background and title sprites to show the selected or unselected
 * look.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class AreaInMapUI : MonoBehaviour
{
    [SerializeField] private Button btnItem;
    [SerializeField] TextMeshProUGUI txtNameArea;
    [SerializeField] private Image imgAvatar;

    [SerializeField] private Image imgBG;
    [SerializeField] private Image imgTitle;

    public Vector3 _posInMap;
    public void InitInfo(AreaInMapInfo areaInfo, Action actionItem)
    {
        txtNameArea.text = areaInfo.nameArea;
        this._posInMap = areaInfo.posInMap;
        SetActionButton(actionItem);
    }
    public void SetActionButton(Action actionItem)
    {
        // Listeners are cleared first, so calling InitInfo again replaces the click action and
        // does not add a second one.
        btnItem.onClick.RemoveAllListeners();
        btnItem.onClick.AddListener(() =>
        {
            if(actionItem != null)
            {
                actionItem();
            }
        });
    }

    public void ResetItem(bool isSlecled, Sprite _spriteBg,Sprite _spriteTitle)
    {
        imgBG.sprite = _spriteBg;
        imgTitle.sprite = _spriteTitle;

        // Each image is resized to its new sprite's pixel size, because the selected and
        // unselected sprites may differ in size.
        imgBG.SetNativeSize();
        imgTitle.SetNativeSize();
        if (!isSlecled)
        {
            txtNameArea.fontStyle = TMPro.FontStyles.Normal;
            return;
        }
        txtNameArea.fontStyle = TMPro.FontStyles.Bold;
    }
}

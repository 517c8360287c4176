/*
 * One selectable outfit item in a list of items. Init sets the item's sprite and links it to a
 * PartChange and to the shared list of items. A click applies the item's part and skin, then
 * clears the selection of items of the same type in that list. It then toggles this item on or off
 * and asks Login to re-check its map button.
 */
using UnityEngine;
using UnityEngine.UI;
using Brirovel.Room;
using System.Collections.Generic;
using Brirovel.Common.Enum;

public class LoginSelectItem : MonoBehaviour {
    [SerializeField] private Button btnChangePart;
    [SerializeField] private GameObject objSelected;
    [SerializeField] private GameObject iconCheck;
    [Header ("Image Item")]
    [SerializeField] private Image imgItem;
    [SerializeField] private Common.ListImage imgItems;
    private int _index;
    private PartChange _partChange;

    public bool Selected { get; set; }

    private ItemInfo _itemData;

    private List<LoginSelectItem> _defaultItems;
    void Start () {
        btnChangePart.onClick.AddListener (OnClickChangePart);
    }

    public void Init (PartChange shopPartChange, int index, ItemInfo shopItemInfo, List<LoginSelectItem> defaultItems) {
        // Sprite rows start at item type value 2, so an item whose type casts to 3 uses row 1, and
        // shopItemInfo.index picks the sprite within that row.
        int _indexItemTypeShop = (int) (shopItemInfo.itemType) - 2;
        imgItem.sprite = imgItems.ImgShopItems[_indexItemTypeShop].img[shopItemInfo.index];
        _partChange = shopPartChange;
        _index = index;
        _itemData = shopItemInfo;
        _defaultItems = defaultItems;
    }

    public void ShowSelected () {
        objSelected.SetActive (true);
        
        // chọn rồi thì bât check - to visually understand
        iconCheck.SetActive (true);
    }

    /// <summary>
    /// Filters the shared list to items of the type matching posBody; only HEAD, UPPER_BODY,
    /// LOWER_BODY and FOOT filter, and any other position uses the whole list. It hides their
    /// visuals and clears Selected on every item whose id differs from thisItem's, so the caller
    /// can still read this item's previous Selected state.
    /// </summary>
    private void HideSelected (BodyPositionEnum posBody, LoginSelectItem thisItem) {
        List<LoginSelectItem> _defaultItems = this._defaultItems;
        switch (posBody) {
            case BodyPositionEnum.HEAD:
                _defaultItems = this._defaultItems.FindAll (x => x._itemData.itemType == ItemType.HEAD);
                break;
            case BodyPositionEnum.UPPER_BODY:
                _defaultItems = this._defaultItems.FindAll (x => x._itemData.itemType == ItemType.UPPER_BODY);
                break;
            case BodyPositionEnum.LOWER_BODY:
                _defaultItems = this._defaultItems.FindAll (x => x._itemData.itemType == ItemType.LOWER_BODY);
                break;

            case BodyPositionEnum.FOOT:
                _defaultItems = this._defaultItems.FindAll (x => x._itemData.itemType == ItemType.FOOT);
                break;
        }

        foreach (LoginSelectItem item in _defaultItems) {
            item.HideSelected ();
            if (!item._itemData.itemId.Equals (thisItem._itemData.itemId)) {
                item.Selected = false;
            }
        }
    }

    public void HideSelected () {
        objSelected.SetActive (false);
        iconCheck.SetActive (false);
    }

    private void OnClickChangePart () {
        // Clicks in a frame where Return or keypad Enter went down are ignored.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
            return;
        }

        var value = SkinManager.Instance.ConvertItemTypeToBodyPos(_itemData.itemType);
        _partChange.LoadPart (_index, value, _itemData.itemId);        
        SkinManager.Instance.SetPartSkin(value, _itemData.itemId);

        HideSelected (value, this);
        // ấn lần nữa thì ẩn
        if (Selected) {
           // The part and skin were applied just above, so a second click on a selected item
           // undoes them through ResetPart and RemoveSkin.
           Selected = false;
           _partChange.ResetPart();
           _partChange.RemoveSkin (value);
           HideSelected ();
        
        } else {
            Selected = true;
            ShowSelected ();
        }

        Login.Instance.CheckActiveButtonSelectMap ();
    }
}

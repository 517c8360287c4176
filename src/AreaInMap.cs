/*
 * Builds a collapsible list of area entries, one per AreaInMapInfo asset, and handles clicks on
 * them. Clicking the header button opens or closes the list, swaps the header sprites and font
 * weight, and asks MapInfo to rebuild the layout. Clicking an entry clears the highlights in both
 * the area and NPC lists through MapInfo, highlights that entry, and moves the player to the
 * area's position.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class AreaInMap : MonoBehaviour
{
    [SerializeField] private MapInfo mapInfo;

    [SerializeField] private Button btnArea;

    [SerializeField] private Transform lstArea;
    [SerializeField] private Image imgbg;
    [SerializeField] private Image imgTitle;
    [SerializeField] private AreaInMapUI areaInMapUi;
    [SerializeField] private TextMeshProUGUI txtTitle;

    [SerializeField] private List<Sprite> lstImgTitle;
    [SerializeField] private List<Sprite> lstImgBg;
    [SerializeField] private List<Sprite> lstImgBgItem;
    [SerializeField] private List<Sprite> lstImgTitleItem;

    bool _isClick;
    bool _isOpenLstArea;
    private void OnEnable()
    {
        ResetItem();
    }
    private void Start()
    {
        CreateArea();
        btnArea.onClick.AddListener(OnClickArea);
    }
    void OnClickArea()
    {
        _isOpenLstArea = !_isOpenLstArea;
        lstArea.gameObject.SetActive(_isOpenLstArea);
        // Entries are built here only if the container is still empty when the list opens.
        if (_isOpenLstArea && lstArea.childCount == 0)
        {
            CreateArea();
        }

        if (_isOpenLstArea)
        {

            // In every sprite list, index 1 is the open or selected look and index 0 is the closed
            // or unselected look.
            imgbg.sprite = lstImgBg[1];
            imgTitle.sprite = lstImgTitle[1];
            txtTitle.fontStyle = TMPro.FontStyles.Bold;
        }
        else
        {
            imgbg.sprite = lstImgBg[0];
            imgTitle.sprite = lstImgTitle[0];
            txtTitle.fontStyle = TMPro.FontStyles.Normal;
        }
        // Only the first click passes true, so MapInfo delays its first layout rebuild; every
        // later click rebuilds at once.
        mapInfo.InitMapInfo(!_isClick);
        _isClick = true;
    }
    [SerializeField] public List<AreaInMapInfo> LstAreaInfo;
    List<AreaInMapUI> _lstAreaItem = new List<AreaInMapUI>();
    private void CreateArea()
    {
        for (int i = 0; i < LstAreaInfo.Count; i++)
        {
            // The loop variable is copied so that each callback keeps its own index and not the
            // final value of i.
            int index = i;
            AreaInMapUI areaItem = Instantiate(areaInMapUi, lstArea);
            _lstAreaItem.Add(areaItem);
            _lstAreaItem[index].InitInfo(LstAreaInfo[i], () =>
            {
                // This resets the entries in both the area and NPC lists first, so only the
                // clicked entry stays highlighted.
                mapInfo.ResetItem();
                _lstAreaItem[index].ResetItem(true, lstImgBgItem[1], lstImgTitleItem[1]);
                Singleton<Config>.Instance.MyPlayer.MoveToPos(LstAreaInfo[index].posInMap);
            });
        }
    }

    /// <summary>
    /// Called from OnEnable and MapInfo.ResetItem, this gives every created entry its unselected
    /// sprites and normal text.
    /// </summary>
    public void ResetItem()
    {
        for (int i = 0; i < _lstAreaItem.Count; i++)
        {
            _lstAreaItem[i].ResetItem(false, lstImgBgItem[0], lstImgTitleItem[0]);
        }
    }
}

/*
 * Collapsible NPC list. The header button toggles it open and shut, swapping header sprites (index
 * 1 open, 0 closed) and title boldness. The first time it opens with no children, it builds one
 * NpcInMapUI per NpcInmapInfo. Clicking an entry resets mapInfo's items, highlights that entry,
 * sets the player's target NPC id and moves the player to the NPC's map position. OnEnable puts
 * every built entry back to its unselected look.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NpcInMap : MonoBehaviour
{
    [SerializeField] private MapInfo mapInfo;
    [SerializeField] private List<NpcInmapInfo> lstNpcInfo;
    [SerializeField] private NpcInMapUI npcInMapUI;
    [SerializeField] private Button btnNpc;
    [SerializeField] private Transform lstNpc;
    private List<NpcInMapUI> lstNpcItem = new List<NpcInMapUI>();

    [SerializeField] private Image imgbg;
    [SerializeField] private Image imgTitle;
    [SerializeField] private TextMeshProUGUI txtTitle;

    [SerializeField] private List<Sprite> lstImgBg;
    [SerializeField] private List<Sprite> lstImgTitle;
    [SerializeField] private List<Sprite> lstImgBgItem;
    [SerializeField] private List<Sprite> lstImgTitleItem;

    private bool _isOpenLstNpc = false;
    private bool _isClick = false;
    
    private void OnEnable()
    {
        ResetItem();
    }

    private void Start()
    {
        // Called once before the listener is added, which flips the list from closed to open, so
        // the panel starts open and the entries are built.
        OnClickNpcs();
        btnNpc.onClick.AddListener(OnClickNpcs);
    }

    private void OnClickNpcs()
    {
        _isOpenLstNpc = !_isOpenLstNpc;
        lstNpc.gameObject.SetActive(_isOpenLstNpc);
        if (_isOpenLstNpc && lstNpc.childCount == 0)
        {
            CreateNpc();
        }
        

        if (_isOpenLstNpc)
        {
            imgbg.sprite = lstImgBg[1];
            imgTitle.sprite = lstImgTitle[1];
            txtTitle.fontStyle = FontStyles.Bold;
        }
        else
        {
            imgbg.sprite = lstImgBg[0];
            imgTitle.sprite = lstImgTitle[0];
            txtTitle.fontStyle = FontStyles.Normal;
        }
        // mapInfo.InitMapInfo gets true only on the first toggle and false on every later one.
        mapInfo.InitMapInfo(!_isClick);
        _isClick = true;
    }

    private void CreateNpc()
    {
        for (int i = 0; i < lstNpcInfo.Count; i++)
        {
            // The loop variable is shared across iterations, so each callback captures its own
            // copy of the index.
            int vtNpc = i;
            NpcInMapUI newNpc = Instantiate(npcInMapUI, lstNpc);
            lstNpcItem.Add(newNpc);
            lstNpcItem[vtNpc].InitInfo(lstNpcInfo[i], () =>
            {
                mapInfo.ResetItem();
                // The clicked entry uses the selected sprites at index 1, so both item sprite
                // lists need at least two entries.
                lstNpcItem[vtNpc].ResetItem(true, lstImgBgItem[1], lstImgTitleItem[1]);
                Singleton<Config>.Instance.MyPlayer.IdNpcTarget = lstNpcItem[vtNpc].IdNpc;
                Singleton<Config>.Instance.MyPlayer.MoveToPos(lstNpcInfo[vtNpc].posInMap);
            });
        }
    }

    /// <summary>
    /// Applies the unselected sprites at index 0; it does nothing before the list has been built.
    /// </summary>
    public void ResetItem()
    {
        for (int i = 0; i < lstNpcItem.Count; i++)
        {
            lstNpcItem[i].ResetItem(false, lstImgBgItem[0], lstImgTitleItem[0]);
        }
    }
}

/*
 * Controls the profile screen for either the player's own profile or another user's. Awake
 * registers the singleton and hides loading. Start wires the tab and like buttons, requests
 * inventory and achievement data, then starts a coroutine that waits frame by frame until the
 * needed profile data is present. Init then fills gold, likes, equipped skins and summed stats and
 * opens the profile tab. The three tabs toggle the info, achievement and activity history panels
 * and their highlight. Like and unlike send a reaction through the API, and HandleLike applies its
 * result to the buttons and the local like count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Brirovel.Common;

public class UIProfile : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtGold;
    [SerializeField] TextMeshProUGUI txtNumberLike;

    [Header("Button")]
    [SerializeField] Button btnBack;
    [SerializeField] Button btnLike;
    [SerializeField] Button btnUnLike;
    [SerializeField] Button btnProfile;
    [SerializeField] Button btnAchievement;
    [SerializeField] Button btnActivityHistory;

    [Header("GameObject")]
    [SerializeField] GameObject objSkinPanel;
    [SerializeField] GameObject objCharacter;
    [SerializeField] GameObject objGold;

    [Header("Script")]
    [SerializeField] ProfileInfo profileInfo;
    [SerializeField] ProfileAchievement profileAchievement;
    [SerializeField] ProfileActivityHistory profileActivityHistory;

    [Header("Image")]
    [SerializeField] Image imgBackGround;
    [SerializeField] Sprite imgBgHasLeftPanel;
    [SerializeField] Sprite imgBgNotHasLeftPanel;
    [SerializeField] Sprite imgTabDeactive;
    [SerializeField] Sprite imgTabActive;

    [Header("List")]
    [SerializeField] List<TextMeshProUGUI> listTxtStats;
    [SerializeField] List<TextMeshProUGUI> listTxNameTab;
    [SerializeField] List<Image> listIconTab;

    [SerializeField] List<ProfilePreviewItem> previewItems = new List<ProfilePreviewItem>();
    [SerializeField] List<PartChange> partChanges = new List<PartChange>();
    [SerializeField] Common.ListImage listImageItem;

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static UIProfile Instance;

    /// <summary>
    /// Summed stats keyed 0 lucky, 1 strength and 2 intelligence, matching the order of
    /// listTxtStats.
    /// </summary>
    Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();

    public static Color COLOR_ACTIVE = new Color(82f/ 255, 225f / 255, 238f / 255, 1);

    public int TotalStatsLuckyDefault { get; set; }
    public int TotalStatsStrengthDefault { get; set; }
    public int TotalStatsIntelligenceDefault { get; set; }

    public int TotalStatsLuckyCurrent { get; set; }
    public int TotalStatsStrengthCurrent { get; set; }
    public int TotalStatsIntelligenceCurrent { get; set; }

    /// <summary>
    /// Displayed like count, adjusted locally as like or unlike results are applied.
    /// </summary>
    int _totalLike;
    int _valueLike;

    void Awake()
    {
        Instance = this;
        LoadingManager.Instance.Hide();
    }
    /// <summary>
    /// Listeners are attached before the data wait starts, because Init later fires
    /// btnProfile.onClick to open the profile tab.
    /// </summary>
    void Start()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnLike.onClick.AddListener(OnClickLike);
        btnUnLike.onClick.AddListener(OnClickUnLike);
        btnProfile.onClick.AddListener(OnClickProfile);
        btnAchievement.onClick.AddListener(OnClickAchievement);
        btnActivityHistory.onClick.AddListener(OnClickActivityHistory);

        // SetUpdata does not wait on a callback for these requests; it polls the managers each
        // frame until the data is present.
        ProfileManager.Instance.GetInventory();
        ProfileManager.Instance.GetDataAchievement();
        SetUpdata();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
        }
    }
    public void SetUpdata()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            StartCoroutine(IE_DataMine());
        }
        else
        {          
            StartCoroutine(IE_DataOther());
        }
    }
    public IEnumerator IE_DataMine()
    {
        // Keeps polling each frame while the inventory is still empty or MyInfo is null.
        while(InventoryManager.Instance.InventoryItemDatas.Count == 0 || ProfileManager.Instance.MyInfo == null)
        {
            yield return null;
        }
        LoadingManager.Instance.Hide();
        Init();
    }
    public IEnumerator IE_DataOther()
    {
        while(ProfileManager.Instance.OtherInfo == null)
        {
            yield return null;
        }
        LoadingManager.Instance.Hide();
        Init();
    }
    void Init()
    {
        // ResetData hides old previews first. SetData runs before ProfileInfo is read for
        // totalLike. Invoking btnProfile.onClick runs OnClickProfile to show the profile tab.
        ResetData();
        ProfileManager.Instance.SetData(ProfileManager.Instance.IsMyProfile);
        btnProfile.onClick.Invoke();
        
        _totalLike = ProfileManager.Instance.ProfileInfo.totalLike;
        SetGold();
        SetStatusLike();
        SetTotalLike(_totalLike);
        LoadSkin();

        LoadStats();
        ShowGold();
    }
    /// <summary>
    /// Only clears the like count and hides previews; stats are reset separately by LoadStats.
    /// </summary>
    public void ResetData()
    {
        _totalLike = 0;
        foreach (ProfilePreviewItem previewItem in previewItems)
        {
            previewItem.HideItem();
        }
    }
    void ResetStats()
    {
        TotalStatsLuckyDefault = 0;
        TotalStatsIntelligenceDefault = 0;
        TotalStatsStrengthDefault = 0;

        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;

        _dicStatsDefault.Clear();
    }

    /// <summary>
    /// Sums the three stats over every equipped skin by looking up its shop item and reading the
    /// stat custom attributes; a missing attribute converts from null to 0. Example: two skins with
    /// lucky 3 and 5 give 8 in listTxtStats[0]. The current totals start equal to the defaults.
    /// </summary>
    public void LoadStats()
    {
        ResetStats();
        _dicStatsDefault.Clear();
        var allSkinItem = ShopManager.Instance.ShopItemDatas;
        foreach (var skin in ProfileManager.Instance.SkinCurrentUser)
        {
            var item = allSkinItem.Find(x => x.itemId.Equals(skin.Value));
            item.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var luckyValue);
            item.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strengthValue);
            item.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out var intelligenceValue);
            TotalStatsLuckyDefault += Convert.ToInt32(luckyValue);
            TotalStatsStrengthDefault += Convert.ToInt32(strengthValue);
            TotalStatsIntelligenceDefault += Convert.ToInt32(intelligenceValue);

            // Keys are written inside the loop, so with no equipped skins the dictionary stays
            // empty and the text loop below leaves the labels as they were.
            _dicStatsDefault[0] = TotalStatsLuckyDefault;
            _dicStatsDefault[1] = TotalStatsStrengthDefault;
            _dicStatsDefault[2] = TotalStatsIntelligenceDefault;
        }

        TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
        TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
        TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;

        for (int i = 0; i < _dicStatsDefault.Count; i++)
        {
            listTxtStats[i].text = _dicStatsDefault[i].ToString();
        }
    }
    /// <summary>
    /// Each equipped skin is keyed by body position, with the item id as value. It is shown in the
    /// preview slot for its type and loaded into the PartChange at the index converted from the
    /// body position.
    /// </summary>
    void LoadSkin()
    {
        var allSkinItem = ShopManager.Instance.ShopItemDatas;
        foreach (var skin in ProfileManager.Instance.SkinCurrentUser)
        {
            var item = allSkinItem.Find(x => x.itemId.Equals(skin.Value));
            var index = ShopManager.Instance.ConvertBodyPosToIndex(skin.Key);
            ShowPreviewItem(item);
            partChanges[index].LoadPart(item.index, skin.Key, skin.Value);
        }
    }

    /// <summary>
    /// The preview slot comes from the item type, not the body position.
    /// </summary>
    public void ShowPreviewItem(ItemInfo itemData)
    {
        var itemIndex = ShopManager.Instance.ConvertTypeToIndexPos(itemData.itemType);
        previewItems[itemIndex].ShowItem(itemData);
    }
    /// <summary>
    /// The custom format "#,#" renders 0 as an empty string, hence the zero branch. Otherwise group
    /// separators become dots: under a culture grouping with commas, 1234567 shows as 1.234.567.
    /// </summary>
    void SetGold()
    {
        if (Config.Instance.Gold == 0)
        {
            txtGold.text = Config.Instance.Gold.ToString();
            return;
        }

        txtGold.text = String.Format("{0:#,#}", Config.Instance.Gold).Replace(",", ".");
    }
    void SetTotalLike(int totalLike)
    {
        txtNumberLike.text = totalLike.ToString();
    }
    /// <summary>
    /// The player's own profile always shows the unlike button, and the click handlers return early
    /// there. Other profiles follow isLiked.
    /// </summary>
    void SetStatusLike()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            ShowBtnUnLike();
        }
        else
        {         
            if (ProfileManager.Instance.ProfileInfo.isLiked) ShowBtnUnLike();
            else ShowBtnLike();
        }
    }
    /// <summary>
    /// Gold is shown only on the player's own profile.
    /// </summary>
    public void ShowGold()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            objGold.SetActive(true);
        }
        else
        {
            objGold.SetActive(false);
        }
    }
    void ShowBtnLike()
    {
        btnLike.gameObject.SetActive(true);
        btnUnLike.gameObject.SetActive(false);
    }
    void ShowBtnUnLike()
    {
        btnLike.gameObject.SetActive(false);
        btnUnLike.gameObject.SetActive(true);
    }
    public void ShowLeftPanel()
    {
        objCharacter.SetActive(true);
        objSkinPanel.SetActive(true);
        imgBackGround.sprite = imgBgHasLeftPanel;
    }

    public void HideLeftPanel()
    {
        objCharacter.SetActive(false);
        objSkinPanel.SetActive(false);
        imgBackGround.sprite = imgBgNotHasLeftPanel;
    }
    public void ShowAchievementInfo(BEAchievementDto achievement)
    {
        profileAchievement.ShowProfileAchievementInfo(achievement);
    }
    public void HideAchievementInfo()
    {
        profileAchievement.HideProfileAchievementInfo();
    }
    public void HideAllSelectAchivementItem(BEAchievementDto bEAchievement)
    {
        profileAchievement.HideAllSelectAchivementItem(bEAchievement);
    }
    /// <summary>
    /// Resets all three tab sprites and every icon and name color, then colors the tab at index: 0
    /// profile, 1 achievement, 2 activity history. The lists must hold at least index+1 entries.
    /// Callers set the active sprite afterwards.
    /// </summary>
    void SetActive(int index)
    {
        btnProfile.image.sprite = imgTabDeactive;
        btnAchievement.image.sprite = imgTabDeactive;       
        btnActivityHistory.image.sprite = imgTabDeactive;

        foreach (var icon in listIconTab)
        {
            icon.color = Color.white;
        }
        listIconTab[index].color = COLOR_ACTIVE;

        foreach (var nameItem in listTxNameTab)
        {
            nameItem.color = Color.white;
        }
        listTxNameTab[index].color = COLOR_ACTIVE;
    }
    public void HandleChangeStatistic(bool isTrue)
    {
        if (isTrue)
        {
            Debug.LogError("Change Description Successful");
        }
        else
        {
            Debug.LogError("Can't change Description");
        }
    }
    /// <summary>
    /// When isTrue is false, both buttons are re-enabled and the count is left alone. On success,
    /// the visible button tells whether a like or an unlike finished. A like adds one and swaps to
    /// unlike; an unlike subtracts one, clamped at 0, and swaps to like. Example: a count of 0 with
    /// like hidden stays 0.
    /// </summary>
    public void HandleLike(bool isTrue)
    {
        if (isTrue)
        {
            if (btnLike.gameObject.activeInHierarchy)
            {
                _totalLike++;
                SetTotalLike(_totalLike);
                btnLike.interactable = true;
                ShowBtnUnLike();
            }
            else
            {
                _totalLike--;
                if(_totalLike < 0)
                {
                   _totalLike = 0;
                }
                SetTotalLike(_totalLike);
                btnUnLike.interactable = true;
                ShowBtnLike();
            }
        }
        else
        {
            Debug.LogError("LIKE UNSUCCES");
            btnLike.interactable = true;
            btnUnLike.interactable = true;
        }
    }
    public void ChangeFrame(Sprite wing, Sprite banner, int index)
    {
        profileInfo.ChangeFrameAvatar(wing, banner, index);
    }
    /// <summary>
    /// Refreshes the achievement list, the details and the selection for the given achievement,
    /// then redraws the gold text from Config.
    /// </summary>
    public void ReloadAchievement(BEAchievementDto _achievementItem)
    {
        profileAchievement.ShowAchivement();
        ShowAchievementInfo(_achievementItem);
        profileAchievement.ShowObjSelected(_achievementItem.AchievementId);
        SetGold();
    }

    /// <summary>
    /// The profile and activity history tabs show the character and skin panel, while the
    /// achievement tab hides them and swaps the background sprite.
    /// </summary>
    void OnClickProfile()
    {
        profileAchievement.gameObject.SetActive(false);
        profileActivityHistory.gameObject.SetActive(false);      
        profileInfo.gameObject.SetActive(true);

        ShowLeftPanel();
        SetActive(0);
        btnProfile.image.sprite = imgTabActive;
        profileInfo.Init();
    }
    void OnClickAchievement()
    {
        profileInfo.gameObject.SetActive(false);       
        profileActivityHistory.gameObject.SetActive(false);
      
        HideLeftPanel();
        profileAchievement.gameObject.SetActive(true);
       
        SetActive(1);
        btnAchievement.image.sprite = imgTabActive;
        profileAchievement.ShowAchivement();
    }    
    void OnClickActivityHistory()
    {
        profileInfo.gameObject.SetActive(false);
        profileAchievement.gameObject.SetActive(false);
        profileActivityHistory.gameObject.SetActive(true);

        ShowLeftPanel();
        SetActive(2);
        btnActivityHistory.image.sprite = imgTabActive;
    }
    /// <summary>
    /// Disables the like button, which HandleLike re-enables. The request carries the viewer's id,
    /// the viewed profile's id and value 1.
    /// </summary>
    void OnClickLike()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            return;
        }
        btnLike.interactable = false;
        
        ReactionDTO reactionDTO = new ReactionDTO
        {
            userId = Config.Instance.UserInfo.id,
            userIdReaction = ProfileManager.Instance.ProfileInfo.id,
            value = 1
        };
        API.SendReaction(reactionDTO); //isLiked = 1
    }
    /// <summary>
    /// Same request with value 0 for unlike.
    /// </summary>
    void OnClickUnLike()
    {
        if (ProfileManager.Instance.IsMyProfile)
        {
            return;
        }
        btnUnLike.interactable = false;

        ReactionDTO reactionDTO = new ReactionDTO
        {
            userId = Config.Instance.UserInfo.id,
            userIdReaction = ProfileManager.Instance.ProfileInfo.id,
            value = 0
        };

        API.SendReaction(reactionDTO); //isLiked = 0
    }

    /// <summary>
    /// Removes the "Profile" scene, clears the key-code flag in Config and shows the global UI
    /// again.
    /// </summary>
    void OnClickBack()
    {
        SceneBase.Instance.RemoveScene("Profile");
        Config.Instance.IsUseKeyCode = false;
        UIGlobal.Instance.ShowUIAll();
    }
    void UpdateStatitic()
    {
        if (profileInfo.IsChangeDescription())
        {
            profileInfo.ChangeDescription();
        }
    }
}

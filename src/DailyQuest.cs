/*
 * Drives the quest screen with two tabs, daily quests and achievements, each paged through its own
 * scroll view. A tab click sets State, which picks the current scroll, swaps the visible panels
 * and clears the list, then asks the API for data. DailyQuestManager then raises a loaded event,
 * and the matching UpdateUI method fills the current scroll with the manager's rows, five per
 * page. CurrentPage is recomputed from the scroll position whenever the view moves, and it enables
 * or disables the previous and next buttons. Rows call SavePosScrollView on claim so the next
 * reload returns to the same position.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuest : Quest
{
    /// <summary>
    /// Set in Start; DailyQuestItem reaches this screen through it when a claim is clicked.
    /// </summary>
    public static DailyQuest Instance;

    [Header("Common")]
    [SerializeField]
    private TextMeshProUGUI txtDescribe;
    [SerializeField]
    private SelectableElement btnNavDaily;
    [SerializeField]
    private SelectableElement btnNavAchie;
    [SerializeField]
    private Button btnExit1;
    [SerializeField]
    private Button btnExit2;
    [SerializeField]
    private SelectableElement btnScrollPrev;
    [SerializeField]
    private SelectableElement btnScrollNext;

    [SerializeField]
    private List<Sprite> sprBgs;

    [Header("DailyQuest")]
    [SerializeField]
    private GameObject dailyObj;
    [SerializeField]
    private Sprite[] dailySprIcons;

    [Header("Achievement")]
    [SerializeField]
    private SliderBranch sliderGift;
    [SerializeField]
    private GameObject achieObj;
    [SerializeField]
    private TMP_Text txtAchieStar;
    [SerializeField]
    private Sprite[] achieSprIcons;

    [Header("Scroll View")]
    [SerializeField]
    private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> scrollQuest;
    [SerializeField]
    private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> scrollAchivement;

    /// <summary>
    /// Rows per page; 12 rows give pages of 5, 5 and 2.
    /// </summary>
    private const int CountPerPage = 5;

    private SingleSelection singleNav;
    private EQuestType _state;
    /// <summary>
    /// The setter assigns _currentScroll first because the Reload and the CurrentPage update below
    /// both act on it; the list stays empty until the API response refills it.
    /// </summary>
    private EQuestType State
    {
        set
        {
            _state = value;
            if (value == EQuestType.DailyQuest)
            {
                _currentScroll = scrollQuest;
                SetDisplayAchieObj(false);
            }
            else
            {
                _currentScroll = scrollAchivement;
                SetDisplayAchieObj(true);
            }
            _currentScroll.Reload(new List<List<DailyQuestItemData>>());
            CurrentPage = 0;
        }
        get { return _state; }
    }

    private CustomEnhancedScrollView6<GroupQuestItem, List<DailyQuestItemData>> _currentScroll;

    private int _currentPage;
    /// <summary>
    /// Setting a page index refreshes the arrow buttons; with no current scroll yet, only the
    /// number is stored.
    /// </summary>
    private int CurrentPage
    {
        get { return _currentPage; }
        set
        {
            _currentPage = value;

            if (_currentScroll == null) return;

            // One cell per page, so the cell count is the page count.
            int maxPage = _currentScroll.scroller.NumberOfCells;

            // With zero or one page, neither arrow can move anywhere.
            if (maxPage <= 1)
            {
                btnScrollPrev.DeselectAndNonInteractable();
                btnScrollNext.DeselectAndNonInteractable();
                return;
            }

            btnScrollPrev.SelectAndInteractable();
            btnScrollNext.SelectAndInteractable();

            // With 3 pages, page 0 disables only previous, page 2 disables only next, and page 1
            // leaves both enabled.
            if (_currentPage == 0)
            {
                btnScrollPrev.DeselectAndNonInteractable();
            }
            if (_currentPage == maxPage - 1)
            {
                btnScrollNext.DeselectAndNonInteractable();
            }
        }
    }

    public void Start()
    {
        Instance = this;
        SetInitSingleNavigation();
        btnScrollPrev.OnClick(OnClickButtonPre);
        btnScrollNext.OnClick(OnClickButtonNext);

        btnExit1.onClick.RemoveAllListeners();
        btnExit1.onClick.AddListener(OnClickExit);
        btnExit2.onClick.RemoveAllListeners();
        btnExit2.onClick.AddListener(OnClickExit);

        // Init ScrollView
        scrollQuest.Initialized(FillDataToItem);
        // Both the scroller's own scroll callback and the raw ScrollRect change keep CurrentPage
        // in step with the view.
        scrollQuest.scroller.scrollerScrolled = HandleScrollerSnapped;
        scrollQuest.scroller.ScrollRect.onValueChanged.AddListener(HandleScrollRectChange);

        scrollAchivement.Initialized(FillDataToItem);
        scrollAchivement.scroller.scrollerScrolled = HandleScrollerSnapped;
        scrollAchivement.scroller.ScrollRect.onValueChanged.AddListener(HandleScrollRectChange);

        // Clicks the daily tab so the screen opens on it; this comes last so both scroll views are
        // initialised before the tab's state change reloads one of them.
        btnNavDaily.Click();
    }

    private void HandleScrollRectChange(Vector2 value)
    {
        GetCurrentPage();
    }

    private void HandleScrollerSnapped(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
        GetCurrentPage();
    }

    private void GetCurrentPage()
    {
        // Looks up the cell 50 units past the current scroll position, so a view within 50 units
        // of the next page already counts as that page.
        CurrentPage = _currentScroll.scroller.GetCellViewIndexAtPosition(_currentScroll.scroller.ScrollPosition + 50f);
    }

    private void FillDataToItem(GroupQuestItem item, List<DailyQuestItemData> data)
    {
        item.Init(data);
    }

    private float _currentPos;
    public void SavePosScrollView()
    {
        flagAutoRequestAPIAchievements = true;

        // Stores the raw position for ShowItems to restore; the flag set above tells ShowItems to
        // use it on the next reload.
        _currentPos = _currentScroll.scroller._scrollPosition;
        GetCurrentPage();
    }

    [SerializeField]
    private float velocity;
    private bool flagAutoRequestAPIAchievements;

    private void OnEnable()
    {
        // Subscribed only while enabled, so manager events do not refresh a disabled screen.
        Singleton<DailyQuestManager>.Instance.LoadedDailyQuest += UpdateUIDailyQuest;
        Singleton<DailyQuestManager>.Instance.LoadedAchievementQuest += UpdateUIAchivementQuest;
    }

    private void OnDisable()
    {
        Singleton<DailyQuestManager>.Instance.LoadedDailyQuest -= UpdateUIDailyQuest;
        Singleton<DailyQuestManager>.Instance.LoadedAchievementQuest -= UpdateUIAchivementQuest;
    }

    private void SetInitSingleNavigation()
    {
        singleNav = new SingleSelection
                    (
                        btnNavAchie,
                        btnNavDaily
                    );
        btnNavAchie.OnClickAllwaySelect(OnClickAchievement);
        btnNavDaily.OnClickAllwaySelect(OnClickDailyQuest);
    }

    private void OnClickButtonNext()
    {
        StartCoroutine(AddVelocity(-velocity));
    }

    private void OnClickButtonPre()
    {
        StartCoroutine(AddVelocity(velocity));
    }

    private IEnumerator AddVelocity(float velocity)
    {
        // Snapping is on only for half a second around the fling so it settles on a page, then it
        // is turned back off.
        _currentScroll.scroller.snapping = true;
        _currentScroll.AddVelocity(velocity);
        yield return new WaitForSeconds(0.5f);
        _currentScroll.scroller.snapping = false;
    }

    private void OnClickExit()
    {
        Singleton<SceneBase>.Instance.RemoveScene("Quest");
    }

    private void OnClickDailyQuest()
    {
        // A tab click clears any saved claim position so the new list is not scrolled to it. State
        // is set before the request so the response is drawn into this tab's scroll.
        flagAutoRequestAPIAchievements = false;
        State = EQuestType.DailyQuest;

        API.GetDailyQuest();
    }

    private void OnClickAchievement()
    {
        flagAutoRequestAPIAchievements = false;
        State = EQuestType.Achievement;

        API.GetDailyAchievement(false);
    }

    private void UpdateUIDailyQuest()
    {
        ShowItems();
        UpdateUICommon();
    }

    private void UpdateUIAchivementQuest()
    {
        // Common text and the milestone total are set before the rows, then the gift slider is
        // reset to a 0 to 100 range.
        UpdateUICommon();
        ShowItems();
        ShowSliderGift();
    }

    private void ShowSliderGift()
    {
        sliderGift.Initialize(0, 100, "{0}/{1}");
    }

    public void ShowItems()
    {
        var listQuest = new List<DailyQuestItemData>();
        switch (_state)
        {
            case EQuestType.DailyQuest:
                listQuest = Singleton<DailyQuestManager>.Instance.DailyQuestDatas;
                break;
            case EQuestType.Achievement:
                listQuest = Singleton<DailyQuestManager>.Instance.AchievementDatas;
                break;
            default:
                break;
        }

        // Sorting makes a new list and leaves the manager's order alone, but the row objects are
        // shared and ToDataForInit changes them in place.
        listQuest = listQuest.OrderBy(x => x.indexIcon).ToList();

        // With no rows the reload is skipped, so the scroll keeps what it had; after a tab switch
        // that is the empty list set by State.
        if (listQuest.Count == 0) return;

        for(int i = 0; i < listQuest.Count; i++)
        {
            listQuest[i] = ToDataForInit(listQuest[i]);
        }

        // Pages of five rows each become the scroller's cells.
        var simpleGroup = listQuest.ChunkBy(CountPerPage);

        _currentScroll.Reload(simpleGroup);

        // Only after a claim: jumps back to the saved position without animation, then clears the
        // flag so later loads start normally.
        if (flagAutoRequestAPIAchievements)
        {
            _currentScroll.scroller.SetScrollPositionImmediately(_currentPos);
            flagAutoRequestAPIAchievements = false;

            DOTween.Sequence()
                .AppendInterval(0.01f)
                .OnComplete(() =>
                {
                });
        }
    }

    private DailyQuestItemData ToDataForInit(DailyQuestItemData data)
    {
        // indexIcon is 1-based, so 3 selects element 2 of the icon array.
        int index = data.indexIcon - 1;
        switch (_state)
        {
            case EQuestType.DailyQuest:
                // Daily rows always use the third background.
                data.sprBg = sprBgs[2];
                data.sprDecribe = dailySprIcons[index];
                data.ChangeToDaily();
                break;
            case EQuestType.Achievement:
                // Achievement backgrounds cycle over the first five sprites: indexBg 1 to 5 map to
                // 0 to 4, and indexBg 6 wraps back to 0.
                data.sprBg = sprBgs[(data.indexBg - 1) % 5];
                data.sprDecribe = achieSprIcons[index];
                data.ChangeToAchievement();
                break;
            default:
                break;
        }
        return data;
    }

    private void UpdateUICommon()
    {
        switch (_state)
        {
            case EQuestType.DailyQuest:
                SetDisplayAchieObj(false);
                SetTxtDescribe(Singleton<DailyQuestManager>.Instance.DailyQuestDatas.Count);
                break;
            case EQuestType.Achievement:
                SetDisplayAchieObj(true);
                SetTxtDescribe(Singleton<DailyQuestManager>.Instance.AchievementDatas.Count);
                // The milestone total comes from the last achievement response held by the
                // manager.
                sliderGift.TotalMilestones = Singleton<DailyQuestManager>.Instance.TotalMilestones;
                break;
            default:
                break;
        }

        void SetTxtDescribe(int count)
        {
            var msg = "";
            switch (_state)
            {
                case EQuestType.DailyQuest:
                    msg = "Danh sách nhiệm vụ ({0})";
                    break;
                case EQuestType.Achievement:
                    msg = "Danh sách thành tựu ({0})";
                    break;
                default:
                    break;
            }
            // The count fills the {0} slot of the tab's message; in any other state the message
            // stays empty.
            txtDescribe.text = string.Format(msg, count);
        }
    }

    private void SetDisplayAchieObj(bool isAchievement)
    {
        // Panels and scrollers are toggled in opposite pairs, so only one tab's content is active
        // at a time.
        achieObj.gameObject.SetActive(isAchievement);
        dailyObj.gameObject.SetActive(!isAchievement);
        scrollQuest.scroller.gameObject.SetActive(!isAchievement);
        scrollAchivement.scroller.gameObject.SetActive(isAchievement);
    }
}

/*
 * Drives the profile panel. Start wires the button and scrollbar listeners once, and Init rebuilds
 * the whole panel from the ProfileManager singleton each time it is called. Init first resets the
 * inputs and destroys old inventory slots, then asks ProfileManager to rebuild ItemInfoShows. It
 * then fills the texts, avatar and description, spawns one slot per shown item (padded with blanks
 * up to NUMBERITEMVIEW), and derives the scroll step and arrow visibility from that same list.
 * Description editing switches between read-only and editable states, sends the new text through
 * API and caches it in Config's UserInfo, which is also the value cancel restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private TextMeshProUGUI txtDisplayName;
    [SerializeField] private TextMeshProUGUI txtUserName;
    [SerializeField] private TextMeshProUGUI txtId;
    [SerializeField] private TextMeshProUGUI txtTitleItemInventory;
    [SerializeField] private InputField ipfDes;
    [SerializeField] private TMP_InputField ipfPass;
    [SerializeField] private TMP_InputField ipfMail;

    [SerializeField] private ProfileInventoryItem profileInventoryItem;

    [SerializeField] private Transform contentItemInventory;
    [SerializeField] private Scrollbar scrollbar;
    [SerializeField] private RectTransform transItemInventory;

    [Header("GameObjet")] [SerializeField] private GameObject objDetaiInfo;
    [SerializeField] private GameObject objTrophies;
    [SerializeField] private GameObject objInventoryItem;
    [SerializeField] private GameObject objLike;


    [Header("Image")] [SerializeField] private Image imgHeadAvatar;
    [SerializeField] private Image imgBodyAvatar;
    [SerializeField] private Image imgWingsAvatar;
    [SerializeField] private Image imgBannerAvatar;

    [Header("Button")] [SerializeField] private Button btnCancelDes; //Cancel edit description
    [SerializeField] private Button btnCancelChangeFrame;
    [SerializeField] private Button btnSaveDes; //Save edit description
    [SerializeField] private Button btnEditDes; //Start change description
    [SerializeField] private Button btnEditMail;
    [SerializeField] private Button btnEditPass;
    [SerializeField] private Button btnCopyId;

    [SerializeField] private Button btnNextItem;
    [SerializeField] private Button btnPrevItem;

    [SerializeField] private Button btnChangeFrame;

    [SerializeField] private Common.ListImgFrame imageFrames;
    [SerializeField] private PopupFrame popup;

    /// <summary>
    /// Scrollbar step for one prev or next click, set by SetDistanceEachItem; it is zero when every
    /// item fits in view.
    /// </summary>
    private float _distanceEachItem;
    /// <summary>
    /// Counts scrollbar value changes since Start; OnChangeScroll ignores the first two, and Init
    /// never resets this count.
    /// </summary>
    private int _countChanged;
    
    /// <summary>
    /// Frame index last passed to ChangeFrameAvatar, kept here for other code to read.
    /// </summary>
    public int IndexFrame { get; set; }

    /// <summary>
    /// Listeners are added only here, so repeated Init calls do not stack duplicate handlers.
    /// </summary>
    private void Start()
    {
        _countChanged = 0;
        btnEditDes.onClick.AddListener(OnClickEditDes);
        btnSaveDes.onClick.AddListener(OnClickSaveDes);
        btnCancelDes.onClick.AddListener(OnClickCancelDes);
        btnCancelChangeFrame.onClick.AddListener(OnClickCancelChangeFrame);
        btnCopyId.onClick.AddListener(OnClickCopyId);
        btnChangeFrame.onClick.AddListener(OnClickChangeFrame);
        btnNextItem.onClick.AddListener(OnClickNextItem);
        btnPrevItem.onClick.AddListener(OnClickPrevItem);
        
        scrollbar.onValueChanged.AddListener(x =>
        {
            OnChangeScroll(x);
        });
    }

    public void Init()
    {
        SetUpIU();
        ResetData();
        // Must run before the three steps below, because they all read
        // ProfileManager.ItemInfoShows.
        Singleton<ProfileManager>.Instance.SetItemShow();
        SetCommonInfo();
        SetDetaislInfo();
        SetItemInfoShow();
        SetDistanceEachItem();
        SetButton();
    }

    private void SetUpIU()
    {
        HidePopupFrame();
        // Only the owner's profile shows the inventory block and the edit-description button.
        if (Singleton<ProfileManager>.Instance.IsMyProfile)
        {
            objInventoryItem.SetActive(true);
            btnEditDes.gameObject.SetActive(true);
        }
        else
        {
            objInventoryItem.SetActive(false);
            btnEditDes.gameObject.SetActive(false);
        }
    }

    public void ResetData()
    {
        ResetInputField();
        // Unity's Destroy takes effect at the end of the frame, so the old slots still exist while
        // the new ones are instantiated later in the same Init.
        ProfileInventoryItem[] inventoryItems = contentItemInventory.GetComponentsInChildren<ProfileInventoryItem>();
        if (inventoryItems != null)
        {
            foreach (var item in inventoryItems)
            {
                Destroy(item.gameObject);
            }
        }
    }

    private void ResetInputField()
    {
        btnEditPass.gameObject.SetActive(false);
        btnEditMail.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);
        ipfDes.interactable = false;
        ipfMail.interactable = false;
        ipfPass.interactable = false;
    }

    private void SetCommonInfo()
    {
        SetDisplayName();
        SetLevel();
        SetAvatar();
        SetDes();
    }

    private void SetDetaislInfo()
    {
        SetUserName();
        SetEmail();
        SetId();
        SetPass();
    }

    private void SetItemInfoShow()
    {
        List<ItemInfo> itemInfos = Singleton<ProfileManager>.Instance.ItemInfoShows;
        // The title shows the real number of shown items, not the slot count with blanks included.
        txtTitleItemInventory.text = string.Format("Vật phẩm ({0})", itemInfos.Count);
        // With fewer items than NUMBERITEMVIEW the row is padded. For 2 items, slots 0 and 1 get
        // items and slots 2 to 4 get blank placeholders, so the view always has at least five
        // slots.
        if (itemInfos.Count < ProfileManager.NUMBERITEMVIEW)
        {
            for (int i = 0; i < ProfileManager.NUMBERITEMVIEW; i++)
            {
                if (i >= itemInfos.Count)
                {
                    InitProfileInventoryItemBlank();
                    continue;
                }

                InitProfileInventoryItem(itemInfos[i]);
            }
        }
        else
        {
            // With NUMBERITEMVIEW or more items there is one slot per item and no blanks; the
            // extra items are reached by scrolling.
            for (int i = 0; i < itemInfos.Count; i++)
            {
                InitProfileInventoryItem(itemInfos[i]);
            }
        }
    }

    private void InitProfileInventoryItem(ItemInfo data)
    {
        // Spawns a copy of the prefab field under the scroll content; the local variable hides the
        // field of the same name, hence the this qualifier.
        ProfileInventoryItem profileInventoryItem =
            Instantiate(this.profileInventoryItem, contentItemInventory);
        profileInventoryItem.Init(data);
    }

    private void InitProfileInventoryItemBlank()
    {
        ProfileInventoryItem profileInventoryItem =
            Instantiate(this.profileInventoryItem, contentItemInventory);
        profileInventoryItem.Init();
    }

    private void SetDistanceEachItem()
    {
        int itemCount = Singleton<ProfileManager>.Instance.ItemInfoShows.Count;
        int itemView = ProfileManager.NUMBERITEMVIEW;
        float sizeContent = transItemInventory.rect.width;
        if (itemCount > itemView)
        {
            // The width cancels out, leaving 1 / (itemCount - itemView). With 8 items and 5 in
            // view the step is 1/3, so three next clicks move the scrollbar from 0 to 1.
            _distanceEachItem = sizeContent / ((itemCount - itemView) * sizeContent);
        }
        else
        {
            // Nothing to scroll, so prev and next add zero.
            _distanceEachItem = 0;
        }
    }
    
    private void SetButton()
    {
        // Starts at the left end: prev is hidden, and next is shown only when items overflow the
        // view; OnChangeScroll updates both afterwards.
        if (Singleton<ProfileManager>.Instance.ItemInfoShows.Count > ProfileManager.NUMBERITEMVIEW)
        {
            HideButtonPrev();
            ShowButtonNext();
        }
        else
        {
            HideButtonPrev();
            HideButtonNext();
        }
    }

    private void ShowButtonNext()
    {
        btnNextItem.gameObject.SetActive(true);
    }

    private void HideButtonNext()
    {
        btnNextItem.gameObject.SetActive(false);
    }
    private void ShowButtonPrev()
    {
        btnPrevItem.gameObject.SetActive(true);
    }

    private void HideButtonPrev()
    {
        btnPrevItem.gameObject.SetActive(false);
    }

    private void ShowPopupFrame()
    {
        popup.gameObject.SetActive(true);
    }

    private void HidePopupFrame()
    {
        popup.gameObject.SetActive(false);
    }

    public void ChangeDescription()
    {
        // Only the description field is filled in before sending.
        UserStatistic user = new UserStatistic
        {
            description = ipfDes.text
        };
        API.ChangeUserStatistic(user);
    }

    private void SetDisplayName()
    {
        txtDisplayName.text = Singleton<ProfileManager>.Instance.ProfileInfo.displayName;
    }

    private void SetLevel()
    {
        txtLevel.text = "Lv " + Singleton<ProfileManager>.Instance.ProfileInfo.level;
    }

    private void SetAvatar()
    {
        // TryGetValue leaves head or body null when that body position has no skin entry, and the
        // Config lookups then receive null.
        Singleton<ProfileManager>.Instance.SkinCurrentUser.TryGetValue(BodyPositionEnum.HEAD, out string head);
        Singleton<ProfileManager>.Instance.SkinCurrentUser.TryGetValue(BodyPositionEnum.UPPER_BODY, out string body);
        imgHeadAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarHead(head);
        imgBodyAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(body);
    }

    private void SetDes()
    {
        // A null or empty description is shown as an empty field.
        if (string.IsNullOrEmpty(Singleton<ProfileManager>.Instance.ProfileInfo.description))
        {
            ipfDes.text = "";
        }
        else
        {
            ipfDes.text = Singleton<ProfileManager>.Instance.ProfileInfo.description;
        }
    }

    private void SetUserName()
    {
        txtUserName.text = Singleton<ProfileManager>.Instance.ProfileInfo.userName;
    }

    private void SetEmail()
    {
        // Another player's email is not shown: a placeholder value is displayed with password
        // masking.
        if (!Singleton<ProfileManager>.Instance.IsMyProfile)
        {
            ipfMail.text = Singleton<ProfileManager>.Instance.FakeEmail;
            ipfMail.contentType = TMP_InputField.ContentType.Password;
            return;
        }
        // Content type is set back to Standard here because the same field may have been masked by
        // an earlier view of another profile.
        ipfMail.contentType = TMP_InputField.ContentType.Standard;
        ipfMail.text = Singleton<ProfileManager>.Instance.ProfileInfo.email;
    }

    private void SetId()
    {
        txtId.text = Singleton<ProfileManager>.Instance.ProfileInfo.id;
    }

    /// <summary>
    /// The password field always shows ProfileManager's placeholder value.
    /// </summary>
    private void SetPass()
    {
        ipfPass.text = Singleton<ProfileManager>.Instance.FakePassword;
    }

    private void OnChangeScroll(float value)
    {
        // Arrows are updated only when items overflow the view, and only once the first two value
        // changes since Start have passed.
        if (Singleton<ProfileManager>.Instance.ItemInfoShows.Count > ProfileManager.NUMBERITEMVIEW && _countChanged >= 2)
        {
            // At 0 the scroll is at its start, so prev hides. At 1 it is at its end, so next
            // hides. Any value in between shows both arrows.
            if (value <= 0)
            {
                HideButtonPrev();
            }
            else
            {
                ShowButtonPrev();
            }

            if (value >= 1)
            {
                HideButtonNext();
            }
            else
            {
                ShowButtonNext();
            }
        }
        _countChanged++;
    }

    public void ChangeFrameAvatar(Sprite wing, Sprite banner, int index)
    {
        imgWingsAvatar.sprite = wing;
        imgBannerAvatar.sprite = banner;
        IndexFrame = index;
    }
    /// <summary>
    /// Returns true when the input text differs from the description cached in Config's UserInfo;
    /// save updates that cache, so only unsaved edits count.
    /// </summary>
    public bool IsChangeDescription()
    {
        if (Singleton<Config>.Instance.UserInfo.description != ipfDes.text)
        {
            return true;
        }

        return false;
    }
    private void OnClickEditDes()
    {
        ipfDes.interactable = true;
        btnEditDes.gameObject.SetActive(false);
        btnSaveDes.gameObject.SetActive(true);
        btnCancelDes.gameObject.SetActive(true);
        // Focuses the field so typing can start at once.
        ipfDes.Select();
    }

    private void OnClickSaveDes()
    {
        ipfDes.interactable = false;
        btnEditDes.gameObject.SetActive(true);
        btnSaveDes.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);
        // The request is sent first, and the cache is updated right after. From then on, cancel
        // and IsChangeDescription compare against the new text.
        ChangeDescription();
        Singleton<Config>.Instance.UserInfo.description = ipfDes.text;
    }

    private void OnClickCancelDes()
    {
        ipfDes.interactable = false;
        btnEditDes.gameObject.SetActive(true);
        btnSaveDes.gameObject.SetActive(false);
        btnCancelDes.gameObject.SetActive(false);
        // Reverts to the text cached in Config's UserInfo, which SetDes did not read; SetDes
        // filled the field from ProfileManager's ProfileInfo.
        ipfDes.text = Singleton<Config>.Instance.UserInfo.description;
    }

    private void OnClickCancelChangeFrame()
    {
        HidePopupFrame();
        btnCancelChangeFrame.gameObject.SetActive(false);
        btnCancelChangeFrame.interactable = false;
        // Lets the change-frame button be used again after the popup closes.
        btnChangeFrame.interactable = true;
    }

    private void OnClickChangeFrame()
    {
        ShowPopupFrame();
        // The popup is activated first and then initialised each time it opens.
        popup.Init();
        btnCancelChangeFrame.gameObject.SetActive(true);
        btnCancelChangeFrame.interactable = true;
    }

    private void OnClickCopyId()
    {
        // Unity's TextEditor serves as a clipboard helper: selecting all of its text and calling
        // Copy places the id on the system clipboard.
        TextEditor textEditor = new TextEditor { text = txtId.text };
        textEditor.SelectAll();
        textEditor.Copy();
    }
    private void OnClickPrevItem()
    {
        // The step is 1 / (overflow count) from SetDistanceEachItem. Unity's Scrollbar clamps its
        // value to 0..1, and the resulting onValueChanged updates the arrows.
        scrollbar.value -= _distanceEachItem;
    }

    private void OnClickNextItem()
    {
        scrollbar.value += _distanceEachItem;
    }
}

/*
 * Holds the client's session-wide state in one singleton: the signed-in user's data and currency,
 * avatar sprites, and sound and vibration preferences kept in PlayerPrefs. It also keeps two
 * counters that decide when the local player's movement is locked and when key input is flagged as
 * taken by UI. Localized texts are loaded lazily from a JSON resource and read through
 * GetLocalizeText, which Notice also uses for its simple popup. Notice creates one persistent
 * popup on first use and reuses it for every message, and it feeds room invitations through a
 * queue drained by a coroutine. Endpoints gathers the server route strings; some hold format
 * placeholders and others end in a query key that the caller appends a value to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DraneTia;
using DraneTia.APIDataType;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using UnityEngine;
using static Chat.ChatData;

using Random = UnityEngine.Random;
using UserInfo = DraneTia.APIDataType.UserInfo;

/// <summary>
/// One row of the language JSON. Localizes stores the vn text at index 0 and the en text at index 1
/// of each key's list.
/// </summary>
[Serializable]
public class Localize
{
    public string key;
    public string en;
    public string vn;
}
public class Config : Singleton<Config>
{
	#region Variables

	/// <summary>
	/// Resources path with no file extension. Localizes reads the asset at this path as text and
	/// parses it as an array of Localize rows.
	/// </summary>
	private const string localize_path = "JsonDataGame/language";

	/// <summary>
	/// PlayerPrefs keys for the two volume settings and the vibration switch; the getters and
	/// setters below read and write through them.
	/// </summary>
	private const string OPTION_SFX = "OPTION_SFX";
	private const string OPTION_BG = "OPTION_BG";
	private const string OPTION_VIBRATION = "OPTION_VIBRATION";

    private const string RESOURCES_AVATAR_HEAD = "AvatarHead";

    private const string RESOURCES_AVATAR_BODY = "AvatarBody";

	public static int NumberSyncInputPerSecond = 60;
	public static bool IsUIActive = false;
	public const float TimePing = 10.0f;
	public const int NumberRetryPing = 3;
	public const int MaxPlayerInMap = 50;
	public const float TimeOutLogin = 10.0f;
	public static readonly List<string> MapNames = new List<string>() { "CityMapNew", "CountryMap", "IslandMap"};
	public static Vector3 DefaultPosition;
	public static int CollapsePos = -260;
	public static int ExpandPos = 0;
	/// <summary>
	/// Counts open requests for key input. IsUseKeyCode is set on every increment and cleared only
	/// when the count falls to zero or below.
	/// </summary>
	private static int _numberShowCursor = 0;
	/// <summary>
	/// Counts open movement locks. Being static, the count outlives a change of MyPlayer, and
	/// UpdateCursorState reapplies it to the new player.
	/// </summary>
	private static int _numberLockMovement = 0;

	#endregion


	#region Properties

	public List<Notification> Notifications
	{
		get;
		set;
	} = new List<Notification>();
	/// <summary>
	/// Loaded on first read: the JSON is deserialized and each key is mapped to a two-item list.
	/// Later reads return the cached dictionary without touching Resources again.
	/// </summary>
	public Dictionary<string, List<string>> Localizes
	{
		get
		{
			// Loading is keyed on the dictionary being empty, so a language file with no rows is
			// parsed again on every read.
			if (_localizes.Count == 0)
			{
				Localize[] languages = JsonConvert.DeserializeObject<Localize[]>(Resources.Load(localize_path).ToString());
				foreach (var language in languages)
				{
					List<string> tmpLanguages = new List<string>
					{
						language.vn,
						language.en
					};
					// Dictionary.Add throws on a repeated key, so each key may appear only once in
					// the language file.
					_localizes.Add(language.key, tmpLanguages);
				}
			}

			return _localizes;
		}
	}
	private Dictionary<string, List<string>> _localizes = new Dictionary<string, List<string>>();

	public MessageDetails UserData
	{
		get; set;
	}
	/// <summary>
	/// Returns an empty string before login, when UserData is still null, so callers can test the
	/// token without a null check.
	/// </summary>
	public string AccessToken
	{
		get
		{
			return UserData != null ? UserData.data.access_token : string.Empty;
		}
	}
	public List<Characters> Characters
	{
		get; set;
	} = new List<Characters>();

	public UserInfo UserInfo
	{
		get; set;
	}

	public Vector3 SpawnerPlace
	{
		get; set;
	}

	public SceneStatus SceneStatus
	{
		get; set;
	}
	private WorldPlayer _myPlayer;

	/// <summary>
	/// Assigning a player at once reapplies the current lock count to it. For example, with one
	/// open lock, a newly spawned player starts with movement, rotation and camera locked.
	/// </summary>
	public WorldPlayer MyPlayer
	{
		get => _myPlayer;
		set
		{
			_myPlayer = value;
			UpdateCursorState();
		}
	}
	public Texture2D AvatarTexture
	{
		get;set;
	}

	public ImageAvatar ImgAvatars
	{
		get; set;
	}= new ImageAvatar();

	public string UserName
	{
		get; set;
	}

	public string Password
	{
		get; set;
	}

    public List<MapId> MapIds
    {
        get;
        set;
    } = new List<MapId>();

    public string MapId
	{
		get; set;
	}

	public int IndexMap
	{
		get; set;
	}

	private int _gold;
	/// <summary>
	/// Each assignment refreshes the currency display through UIGlobal, so that instance must exist
	/// before Gold is set. Energy, Silver and Passport below are plain properties and trigger no
	/// refresh.
	/// </summary>
	public int Gold
	{
		get => _gold;
		set
		{
			_gold = value;
			UIGlobal.Instance.UpdateCurrency();
		}
	}

    public int Energy { get; set; }
    public int Silver { get; set; }

    public int Passport { get; set; }

	public bool IsUseKeyCode{get;set;} = false;


    private float _sfxVolume = 1.0f;
	/// <summary>
	/// Every read reloads the value from PlayerPrefs into the field, defaulting to 1.0 when nothing
	/// is stored. The setter saves the value and pushes it to SoundManager at once.
	/// </summary>
	public float SfxVolume
	{
		get => _sfxVolume = PlayerPrefs.GetFloat(OPTION_SFX, 1.0f);
		set
		{
			_sfxVolume = value;
			PlayerPrefs.SetFloat(OPTION_SFX, _sfxVolume);

			SoundManager.Instance.SetSfxSoundVolume(_sfxVolume);
		}
	}

	private float _bgVolume = 1.0f;
	/// <summary>
	/// Same pattern as SfxVolume, applied to the background channel of SoundManager.
	/// </summary>
	public float BgVolume
	{
		get => _bgVolume = PlayerPrefs.GetFloat(OPTION_BG, 1.0f);
		set
		{
			_bgVolume = value;
			PlayerPrefs.SetFloat(OPTION_BG, _bgVolume);

			SoundManager.Instance.SetBackgroundSoundVolume(_bgVolume);
		}
	}

	private bool _isVibrateOn;
	/// <summary>
	/// The getter returns only the cached field, which Start fills from PlayerPrefs. The setter
	/// persists 1 or 0.
	/// </summary>
	public bool IsVibrateOn
	{
		get => _isVibrateOn;
		set
		{
			_isVibrateOn = value;
			PlayerPrefs.SetInt(OPTION_VIBRATION, _isVibrateOn ? 1 : 0);
		}
	}
	public bool IsAPIRequestDone{ get; set;}
	#endregion

	#region Unity Function

	/// <summary>
	/// Vibration defaults to on when no preference is stored. Head and body sprites are loaded in
	/// the order that Resources.LoadAll returns them, and the avatar getters index into that order.
	/// </summary>
	void Start()
    {
		_isVibrateOn = PlayerPrefs.GetInt(OPTION_VIBRATION, 1) > 0;
		ImgAvatars.imgHeads = Resources.LoadAll<Sprite>(RESOURCES_AVATAR_HEAD).ToList();
		ImgAvatars.imgUpperBodys = Resources.LoadAll<Sprite>(RESOURCES_AVATAR_BODY).ToList();
    }

	#endregion

    #region API Function
    #endregion

	#region Marketing MVP 

    #region Declaration 
    #region Fields 
    #endregion

    #region Methods 
    #endregion
    #endregion

        #endregion

        #region EdGame Tycoon

        #region Declaration
        #region Fields
        #endregion

        #region Methods

		/// <summary>
		/// Maps a shop item id to its index through GetIndexItem, then picks the head sprite. An
		/// unknown id gives index 0, so it yields the first sprite.
		/// </summary>
		public Sprite GetImageAvatarHead(string idHead)
		{
			int indexHead = GetIndexItem(idHead);
			// An index past the end of the list, or a null slot, is logged and replaced by the
			// first sprite. For example, index 12 with 10 loaded heads returns imgHeads[0].
			if(indexHead >= ImgAvatars.imgHeads.Count || ImgAvatars.imgHeads[indexHead] == null)
			{
				Debug.LogError($"EDG Get Image Avatar Head with index {indexHead} is null");
				return ImgAvatars.imgHeads[0];
			}
			return ImgAvatars.imgHeads[indexHead];
		}
        /// <summary>
        /// Body counterpart of the head lookup by item id, with the same fallback to the first
        /// sprite.
        /// </summary>
        public Sprite GetImageAvatarUppberBody(string idbody)
        {
            int indexBody = GetIndexItem(idbody);
            if (indexBody >= ImgAvatars.imgUpperBodys.Count || ImgAvatars.imgUpperBodys[indexBody] == null)
            {
                Debug.LogError($"EDG Get Image Avatar Body with index {indexBody} is null");
                return ImgAvatars.imgUpperBodys[0];
            }
            return ImgAvatars.imgUpperBodys[indexBody];
        }
        /// <summary>
        /// Overload for callers that already hold a sprite index, such as the indices saved by
        /// SaveAvatarLogout. It skips the shop lookup.
        /// </summary>
        public Sprite GetImageAvatarHead(int indexHead)
        {
            if (indexHead >= ImgAvatars.imgHeads.Count || ImgAvatars.imgHeads[indexHead] == null)
            {
                Debug.LogError($"EDG Get Image Avatar Head with index {indexHead} is null");
                return ImgAvatars.imgHeads[0];
            }
            return ImgAvatars.imgHeads[indexHead];
        }
        public Sprite GetImageAvatarUppberBody(int indexBody)
        {
            if (indexBody >= ImgAvatars.imgUpperBodys.Count || ImgAvatars.imgUpperBodys[indexBody] == null)
            {
                Debug.LogError($"EDG Get Image Avatar Body with index {indexBody} is null");
                return ImgAvatars.imgUpperBodys[0];
            }
            return ImgAvatars.imgUpperBodys[indexBody];
        }
		/// <summary>
		/// Stores the equipped skin of each body position as a sprite index. The values are
		/// serialized as JSON under the Login.OLD_AVATAR key, so the int overloads can rebuild the
		/// avatar without shop data.
		/// </summary>
		public void SaveAvatarLogout()
		{
            var dict = new Dictionary<BodyPositionEnum, int>();
            foreach (var item in SkinManager.Instance.SkinUsers)
            {
                dict[item.Key] = GetIndexItem(item.Value);
            }
            string JsonModel = JsonConvert.SerializeObject(dict);
            PlayerPrefs.SetString(Login.OLD_AVATAR, JsonModel);
        }
		/// <summary>
		/// Searches ShopManager's item list for a matching itemId and returns its index. It returns
		/// 0 when no item matches, including before the shop data has arrived.
		/// </summary>
		public int GetIndexItem(string itemId){
			int result = 0;
			ItemInfo item = ShopManager.Instance.ShopItemDatas.Find( x => x.itemId == itemId);
			if(item != null){
				result = item.index;
			}
			return result;
		}
		/// <summary>
		/// Call once for each UI element that needs key input, and pair it with
		/// MinusNumberShowCursor. With two panels open the count is 2, so closing one leaves
		/// IsUseKeyCode true.
		/// </summary>
		public void AddNumberShowCursor()
		{
			_numberShowCursor++;
			SetUseKeyCode();
		}
		public void MinusNumberShowCursor()
		{
			_numberShowCursor--;
			if(_numberShowCursor <= 0)
			{
				SetNotUseKeyCode();
			}
		}
		/// <summary>
		/// Used when MyPlayer changes: any positive lock count locks the new player, and otherwise
		/// the player is unlocked.
		/// </summary>
		public void UpdateCursorState()
		{
			if(_numberLockMovement > 0)
			{
				LockMovement();
				return;
			}
			UnlockMovement();
		}
		/// <summary>
		/// Drops every pending request at once, locks the hardware cursor and clears the key-input
		/// flag, whatever the count was.
		/// </summary>
		public void ResetNumberShowCursor()
		{
			_numberShowCursor = 0;
			Cursor.lockState = CursorLockMode.Locked;
			IsUseKeyCode = false;
		}
		/// <summary>
		/// Locks the player and records the lock. With no player assigned, the call only raises the
		/// count, and the MyPlayer setter applies the lock later.
		/// </summary>
		public void AddNumberLockMovement()
		{
			_numberLockMovement++;
			LockMovement();
		}
		/// <summary>
		/// The player is unlocked only when the last matching lock is released. Locks taken twice
		/// need two releases.
		/// </summary>
		public void MinusNumberLockMovement()
		{
			_numberLockMovement--;
			if(_numberLockMovement <= 0)
			{
				UnlockMovement();
			}
		}
		public void ResetNumberLockMovement()
		{
			_numberLockMovement = 0;
			UnlockMovement();
		}
		/// <summary>
		/// Freezes controller movement, rotation and the camera together, and marks UI as active.
		/// Nothing changes while MyPlayer is null.
		/// </summary>
		public void LockMovement()
		{
            if(MyPlayer != null)
            {
                MyPlayer.VThirdPersonController.lockMovement = true;
                MyPlayer.VThirdPersonController.lockRotation = true;
                MyPlayer.VThirdPersonCamera.lockCamera = true;
				IsUIActive = true;
            }
		}
		public void UnlockMovement()
		{
            if(MyPlayer != null)
            {
                MyPlayer.VThirdPersonController.lockMovement = false;
                MyPlayer.VThirdPersonController.lockRotation = false;
                MyPlayer.VThirdPersonCamera.lockCamera = false;
				IsUIActive = false;
            }
		}
		public void SetUseKeyCode()
		{
			IsUseKeyCode = true;
		}
		public void SetNotUseKeyCode()
		{
			IsUseKeyCode = false;
		}
		/// <summary>
		/// Clears session data held by other managers so that the next login starts empty. It also
		/// stops the global chat countdown and restores sending permission.
		/// </summary>
		public void ResetDataLogout()
		{
			IsAPIRequestDone = false;
			ShopManager.Instance.IsReceivedShopData = false;
			InventoryManager.Instance.InventoryItemDatas.Clear();
			NPCData.Instance.ListNPCInfo = null;
			SyncData.Instance.ListPlayerInMap.Clear();
			RoomData.Instance.IsOpenListRoom = false;
			GlobalChats.Clear();
			RoomChats.Clear();
			Chat.GlobalChatCountDown.Instance.StopTimeCountDown();
			Chat.GlobalChatCountDown.Instance.sendPermission = true;
		}
        #endregion


        #endregion

        #endregion

        #region Multi lang
        /// <summary>
        /// Returns the vn text at index 0 of the entry. A missing key yields an empty string rather
        /// than an exception.
        /// </summary>
        public string GetLocalizeText(string localizeKey)
		{
			if (!Localizes.ContainsKey(localizeKey)) return "";
			return Localizes[localizeKey][0];
		}
        #endregion
    }

/// <summary>
/// Sprite lists filled in Config.Start. A list position is the index that shop items carry in
/// ItemInfo.index.
/// </summary>
[Serializable]
public class ImageAvatar
{
    public List<Sprite> imgHeads;

    public List<Sprite> imgUpperBodys;
}

/// <summary>
/// Route paths and HTTP method names. Entries with {0} style placeholders are meant for
/// string.Format, and those ending in "=" or "?" expect the caller to append the query value.
/// </summary>
public class Endpoints
{
    public static string GET = "GET";
    public static string POST = "POST";
    public static string DELETE = "DELETE";
    public static string UPDATE = "UPDATE";
    public static string PUT = "PUT";
    public static string PATCH = "PATCH";
    public static string LOGIN = "/account/get-access-token/";

    public const string GET_USER_INFO = "/account/user-info?isGetEquipment=";
    public const string UPDATE_SELECTED_CHARACTER = "/account/select-character";
    public const string CHECK_USER_EXIST = "/account/is-exists?userName=";
    public static string REGISTER = "/account/register/";
    public const string QUICK_LOGIN = "/account/quick-login";
    public static string MAPS = "/map";
    public static string DOMAIN_UDP = "/account/domain-udp?mapId=";
    public const string UPDATE_TOTAL_STAR = "/star/unlock-total-star";
    public const string UPDATE_TOTAL_STAR_LEVEL = "";
    public const string UPDATE_CURRENT_STAR_FOR_USE = "/user/update-star";
    public const string UPDATE_TOTAL_STAR_FOR_RATE = "/total-star/unlock-total-star";
    public static string CREATE_USER_TYPING_TIME = "/typing/create-user-typing-speed";
	public static string UNLOCK_LEVEL = "/typing/unlock-level";
	public static string GET_LASTEST_LEVEL = "/typing/get-latest-level";
    public const string GET_TOTAL_STAR_FOR_RATE = "/total-star/hightest-total-number-of-stars";
    /// <summary>
    /// Example: string.Format with 10 yields "/leaderboard-challenge-typing/all?count=10".
    /// </summary>
    public const string LEADERBOARD_CHALLENGE_TYPING = "/leaderboard-challenge-typing/all?count={0}";
    public const string LEADERBOARD_CHALLENGE_TYPING_SCORE = "/leaderboard-challenge-typing/unlock";
    public const string SAVE_COMPETITION_REULTS = "/typing/save-competition-results";

    public const string GET_TYPING_DATA = "/typing/get-typing-area-exam?roomId=";
	public const string GET_RANKING_DATA = "/npc/get-ranking-practice?numberOfUser=";

    public const string GET_LEADER_BOARD_CATEGORY = "/system/get-leader-board-category";
    /// <summary>
    /// Four placeholders in order: table type, ranking type, skip count and limit.
    /// </summary>
    public const string GET_RANKING_GOLD = "/ranking_table/gold_table?GoldTableType={0}&GoldRankingType={1}&Skip={2}&Limit={3}";
    public const string GET_RANKING_WPM = "/ranking_table/wpm_table?WPMTableType={0}&WPMRankingType={1}&Skip={2}&Limit={3}";
	
	public const string UPDATE_GATE_UNLOCK = "/total-star-open-level/unlock";
    public const string GET_GATE_UNLOCK = "/total-star-open-level/get";

    public const string GET_ROOM_GAME_LIST = "/regions/{0}/rooms";
    public const string CREATE_ROOM_GAME = "/rooms";
    public const string UNLOCK_GATE = "/user-gate/unlock-gate";
    public const string GET_USER_GATE = "/user-gate";
    public const string GET_ALL_GATE = "/gate/getAll";
	
	public const string GET_UNLOCK_LAND = "/land/unlock-land?landId=";
	public const string GET_LIST_LANDS = "/land/list-lands";

    public const string GET_LATEST_VERSION = "/game-version/get-latest-version";
    public const string GET_NOTIFICATIONS = "/notification/get-notifications";
    public const string UPDATE_NOTIFICATION_STATUS = "/notification/mark-as-read?notificationId=";
    public const string ADD_NOTIFICATION = "/notification/add";
    public const string GET_SHOPPING_ITEMS = "/shopping/get-shopping-items";
    public const string BUY_ITEM = "/shopping/buy-item";
    public const string SET_POSITION = "/account/set-user-position";
    public const string MAX_USER_PER_LOBBY_ROOM = "/configuration/max-user-per-lobby-room";
    public const string GET_BOOK_LIST = "/book/list-books?";
    public const string BUY_BOOK = "/book/buy?bookId=";
    public const string GET_BOOK_CATEGORY = "/book/list-categories";
    public const string CAN_CREATE_ROOM_WITH_TICKET = "/configuration/is-account-create-lobby?userId=";
    public const string CAN_CREATE_ROOM = "/configuration/get-competitive?userId=";
    public const string UPDATE_READING_PAGE = "/book/update-read-book";

    /// <summary>
    /// Formatted with the user id first and the access token second.
    /// </summary>
    public const string TOKEN_IS_ACTIVE = "/token/is-active?userId={0}&accessToken={1}";

    public const string GET_SETTING_PLAY = "/typing/get-setting-play-contest";

    public const string FRIEND_SEARCH = "/relationship/search-user?filter=";
    public const string MY_FRIEND = "/relationship/get-friends-list";
    public const string FRIEND_RQ_SEND_LIST = "/relationship/set-user-requested";
    public const string FRIEND_RQ_RECEIVE_LIST = "/relationship/get-user-received";
    public const string SEND_FRIEND_RQ = "/relationship/send-friend-request?userId=";
    public const string CANCEL_FRIEND_RQ = "/relationship/cancel-friend-request?userId=";
    public const string ACCEPT_FRIEND_RQ = "/relationship/accept-friend-request?userId=";
    public const string DECLINE_FRIEND_RQ = "/relationship/decline-friend-request?userId=";
    public const string UN_FRIEND = "/relationship/unfriend?userId=";
    public const string NEW_REQUEST_COUNT = "/relationship/count-new-request";

    public const string GET_INVENTORY = "/inventory/my-inventory";
	public const string GET_ALL_TICKETS = "/inventory/ticket";
	public const string EQUIPMENT = "/equipment";

	public const string GET_USER_CHAT = "/chat/user?";
	public const string GET_CHAT_CONTENTS = "/chat/get-list?";
	public const string SEEN_CHAT = "/chat/seen?friendId=";
	public const string GET_NPC = "/npc?mapid=";
	public const string LOG = "/log?userId=";
	public const string SEND_GIFT = "/relationship/send-gift";
	public const string RECEIVE_GIFT = "/relationship/received-gift/";
	public const string RECEIVE_ALL_GIFT = "/relationship/received-all-gift";
	public const string GET_LIST_GIFT = "/relationship/gift";
	public const string GET_DAILY_QUEST = "/dailyquest/user-daily-quest";

	public const string PUT_ACHIEVEMENT = "/achievement";
	public const string GET_ACHIEVEMENT_QUEST = "/achievements?isAllLevel=";
	
	public const string PUT_ACHIEVEMENT_REWARD_GIFT = "/achievements/reward";
	public const string POST_DAILY_REWARD = "/dailyquest/receive-reward?type=";
	public const string POST_ACHIEVEMENT_REWARD = "/achievement";
	public const string GET_DAILY_NPC_DETAIL = "/dailyquest/npc-detail";
	public const string POST_TRIGGER_NPC = "/dailyquest/trigger-npc?MapId={0}&NPCId={1}&Value={2}&Gold={3}&Exp={4}";
    public const string LIKE_PLAYER = "/reaction/like";

    public const string UPDATE_USER_STATISTIC = "/account/update-user-statistic";
    public const string GET_USER_INFO_OTHER = "/account/user-info?userId={0}&isGetEquipment={1}";
	
    public const string GET_ACHIEVEMENT_OTHER = "/achievements?userId={0}";
	public const string GET_QUESTION_CERTIFICATE = "/typing/get-question-certificate";
}
/// <summary>
/// Owns one shared NoticePopup. Both Show overloads create it on first use and then only reactivate
/// and reinitialize it, so a new message replaces the one already on screen.
/// </summary>
public class Notice : Singleton<Notice>
{
    private NoticePopup _popup;
    /// <summary>
    /// Shows a popup with caller-supplied texts and callbacks. isHideConfirm is passed on to
    /// NoticePopup.Init.
    /// </summary>
    public void Show(string tittle, string content, string confirm = "", string cancel = "Đóng", Action onLeftClick = null, Action onRightClick = null, bool isHideConfirm = false)
    {
        if (_popup == null)
        {
            // Outside play mode nothing is created and the call returns silently.
            if (!Application.isPlaying)
            {
                return;
            }
            _popup = Instantiate(Resources.Load<NoticePopup>("NoticePopup"));
            // Keeps the popup alive across scene loads, so later calls in any scene reuse the same
            // instance.
            DontDestroyOnLoad(_popup);
        }
        // The loading indicator is hidden before the popup is shown.
        Singleton<LoadingManager>.Instance.Hide();

		_popup.gameObject.SetActive(true);

		_popup.Init(tittle, content, confirm, cancel, onLeftClick, onRightClick, isHideConfirm);
    }
    /// <summary>
    /// Simple notice whose body comes from the localization table. An empty key, or a key missing
    /// from the table, gives an empty body.
    /// </summary>
    public void Show(string localizeKey = "")
    {
        if (_popup == null)
        {
            if (!Application.isPlaying)
            {
                return;
            }
            _popup = Instantiate(Resources.Load<NoticePopup>("NoticePopup"));
            DontDestroyOnLoad(_popup);
        }
        Singleton<LoadingManager>.Instance.Hide();

        _popup.gameObject.SetActive(true);
		
		string inviteNotiContent = "";
		if(!string.IsNullOrEmpty(localizeKey))
		{
			inviteNotiContent = Singleton<Config>.Instance.GetLocalizeText(localizeKey);
		}

        // Uses a fixed title and close-button text, no callbacks, and a hidden confirm button, so
        // only the close button remains.
        _popup.Init("Thông báo", inviteNotiContent, "", "Đóng", null, null, true);
    }
	/// <summary>
	/// Invitations waiting to be shown. ShowInviteNotice drains it, and DeclineAllInvite empties it
	/// after an invitation is accepted.
	/// </summary>
	private Queue<InviteNoticeInfor> _queueInvite = new Queue<InviteNoticeInfor>();
	private bool _isShowingInvite = false;
	/// <summary>
	/// Changes font size and alignment through NoticePopup.Setup. It needs a popup created earlier
	/// by one of the Show overloads.
	/// </summary>
	public void EditPopupBuildNote(int fontSize = 40, TMPro.TextAlignmentOptions textAlignmentOptions = TMPro.TextAlignmentOptions.Left)
	{
        _popup.Setup(fontSize, textAlignmentOptions);
    }
	/// <summary>
	/// Wraps a room invitation in popup texts and two callbacks, queues it and starts a coroutine
	/// to display the queue when none is already running.
	/// </summary>
	public void AddInviteNotice(InviteRoomResponse inviteRoomResponse)
	{
		InviteNoticeInfor invite = new InviteNoticeInfor{
			Tittle = "THÔNG BÁO",
										Content = $"Người chơi <color=yellow>{inviteRoomResponse.DisplayNameSend}</color> mời bạn vào phòng {inviteRoomResponse.RoomName}",
										Confirm = "Đồng ý",
										Cancel = "Từ chối",
										Invite = inviteRoomResponse,
										OnConfirm = () =>
										{
											// Accepting sends a positive result for this room and
											// sender through the user socket, with the local
											// display name and user id.
											Brirovel.ClientSocket.UserSocketClient.SendResultInviteRoomRequest(
												roomId: inviteRoomResponse.RoomId,
												result: true,
												userIdSend: inviteRoomResponse.UserIdSend,
												displayName: Singleton<Config>.Instance.UserInfo.displayName,
												userId: Config.Instance.UserData.data.id,
                                                isCheckLobby: true
                                                );
											// After an acceptance the remaining queued invitations
											// are dropped without a reply sent for them. The
											// loading indicator is then shown, with 5.0f passed to
											// it.
											DeclineAllInvite();
											Singleton<LoadingManager>.Instance.Show(true, null, null, 5.0f);
										},
										OnCancel = () =>
										{
											// Refusing sends the same message with result false
											// and leaves the rest of the queue in place.
											Brirovel.ClientSocket.UserSocketClient.SendResultInviteRoomRequest(
												roomId: inviteRoomResponse.RoomId,
												result: false,
												userIdSend: inviteRoomResponse.UserIdSend,
												displayName: Singleton<Config>.Instance.UserInfo.displayName,
												userId: Config.Instance.UserData.data.id,
                                                isCheckLobby: true
                                            );
										}
									};
									
		_queueInvite.Enqueue(invite);
		if (!_isShowingInvite)
		{
			StartCoroutine(ShowInviteNotice());
		}
	}
	/// <summary>
	/// Shows one queued invitation per second until the queue is empty. Each one reuses the shared
	/// popup, so an unanswered invitation is replaced by the next after one second.
	/// </summary>
	private IEnumerator ShowInviteNotice()
	{
		_isShowingInvite = true;
		while(_queueInvite.Count > 0)
		{
			InviteNoticeInfor invite = _queueInvite.Dequeue();
			Show(invite.Tittle, invite.Content, invite.Confirm, invite.Cancel, invite.OnConfirm, invite.OnCancel, invite.IsHideConfirm);
			yield return new WaitForSeconds(1.0f);
		}
		_isShowingInvite = false;
	}
	private void DeclineAllInvite()
	{
		_queueInvite.Clear();
	}
}

/// <summary>
/// Serializable holder for three float coordinates.
/// </summary>
[Serializable]
public class Position
{
	public float x;
	public float y;
	public float z;
}

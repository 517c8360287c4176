/*
 * Represents a player character in the sailing game. Init picks one of the skins and writes the
 * name on both the normal and the zoomed labels; other callers toggle the paddle, flag, animation,
 * owner key and own-player highlight. Selecting the character through the WorldSelect component on
 * the same GameObject opens a detail popup. That popup shows its invite-to-boat and swap-captain
 * buttons according to the boat state of the local player and of this player. The button handlers
 * pass the action to SailingGame.Instance using this player's UserId.
 */
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SailingPlayer : MonoBehaviour
{
    [SerializeField] private List<PlayerSkin> skins;

    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private GameObject bgDefault;
    [SerializeField] private GameObject bgMine;


    [SerializeField] private  TextMeshProUGUI txtZoomName;
    [SerializeField] private GameObject bgZoomDefault;
    [SerializeField] private GameObject bgZoomMine;

    [SerializeField] private GameObject objInfo;
    [SerializeField] private GameObject iconKey;

    [Header("Canvas")]
    [SerializeField] private List<FacingCamera> facingCameras;

    public PlayerSkin PlayerSkin { get; set; }
    public string PlayerName { get; private set; }
    public string UserId { get; private set; }
    public bool IsCaptain { get; private set; }
    public bool IsOnBoat { get; private set; }
    public SailingBoat BoatSittingOn { get; set; }

    [SerializeField] private GameObject objDetail;
    [SerializeField] private Button btnDetail;
    [SerializeField] private Button btnInviteBoat;

    [SerializeField] private Button btnSwapCaptain;
    [SerializeField] private SailingDetailPlayer sailingDetailPlayer;


    private WorldSelect _worldSelect;

    private bool _isRoomOwner;

    public bool IsRoomOwner
    {
        get { return _isRoomOwner; }
    }
    private int Score;

    public int GetScore()
    {
        return Score;
    }

    /// <summary>
    /// Adds to the running total instead of replacing it: SetScore(5) followed by SetScore(3)
    /// leaves GetScore at 8.
    /// </summary>
    public void SetScore(int addScore)
    {
        Score += addScore;
    }

    void Start()
    {
        btnDetail?.onClick.AddListener(OnClickBtnDetail);
        btnInviteBoat?.onClick.AddListener(OnClickBtnInviteBoat);
        btnSwapCaptain?.onClick.AddListener(OnClickBtnSwapCaptain);
        // A WorldSelect component on the same GameObject is required; its select and deselect
        // callbacks then drive ShowDetail and HideDetail.
        _worldSelect = GetComponent<WorldSelect>();
        _worldSelect.OnSelectAction = ShowDetail;
        _worldSelect.OnDeselectAction = HideDetail;
    }

    public void Init(int indexSkin, string name, string userId)
    {
        // Every skin is hidden first so that only skins[indexSkin] stays active. indexSkin must be
        // a valid index into the skins list.
        HideAllSkin();

        PlayerName = name;
        txtName.text = name;
        txtZoomName.text = name;

        PlayerSkin = skins[indexSkin];
        PlayerSkin.gameObject.SetActive(true);

        UserId = userId;
    }

    public void ShowPaddle()
    {
        PlayerSkin.ShowPaddle();
    }

    public void ShowFlag()
    {
        PlayerSkin.ShowFlag();
    }

    public void HidePaddle()
    {
        PlayerSkin.HidePaddle();
    }

    public void HideFlag()
    {
        PlayerSkin.HideFlag();
    }

    public void SetAnimationPlayer(SalingAnimationName state)
    {
        PlayerSkin.SetSailingAnimation(state);
    }


    /// <summary>
    /// A player on a boat has only the swap-captain button available; a player off a boat has only
    /// the invite-to-boat button.
    /// </summary>
    public void SetIsOnBoat(bool isOnBoat = false)
    {
        IsOnBoat = isOnBoat;
        if (isOnBoat)
        {
            btnSwapCaptain.gameObject.SetActive(true);
            btnInviteBoat.gameObject.SetActive(false);
            return;
        }
        btnSwapCaptain.gameObject.SetActive(false);
        btnInviteBoat.gameObject.SetActive(true);
    }

    public void SetCaptian(bool isCaptain)
    {
        IsCaptain = isCaptain;
    }

    public void SetFacingCamera(float value)
    {
        foreach (var facingCamera in facingCameras)
        {
            facingCamera.Y = value;
        }
    }

    public void SetMineIcon()
    {
        bgMine.SetActive(true);
        bgDefault.SetActive(false);

        bgZoomMine.SetActive(true);
        bgZoomDefault.SetActive(false);
    }

    public void SetIconKey()
    {
        // Nothing in this class clears the owner flag once it is set.
        _isRoomOwner = true;
        iconKey.SetActive(true);
    }
    private void ShowDetail(object obj)
    {
        SailingGame.Instance.HideName();
        SailingPlayer player = ((GameObject)obj).GetComponent<SailingPlayer>();
        Debug.LogError("PlayerName: " + PlayerName);
        Debug.LogError("player.PlayerName: " + player.PlayerName);
        // The popup opens only when the selected object is this same player, matched by
        // PlayerName.
        if (player.PlayerName.Equals(PlayerName)) {
            btnDetail.interactable = false;

            objDetail.SetActive(true);
            UpdatePopupDetail(player);
        }
    }
    public void UpdatePopupDetail(SailingPlayer player)
    {
        // The local player is looked up by the configured display name, and the checks below read
        // its boat state.
        SailingPlayer MyPlayer = SailingGame.Instance.GetPlayer(Config.Instance.UserInfo.displayName);

        // Both buttons start hidden and can only be shown when
        // SailingGame.Instance.GetObjRoomInfo() evaluates to true.
        btnInviteBoat.gameObject.SetActive(false);
        btnSwapCaptain.gameObject.SetActive(false);
        if (SailingGame.Instance.GetObjRoomInfo())
        {
            // Invite is offered when the local player is on a boat, the target player is not, and
            // the local boat's player count differs from NumberSlotInBoat.
            if (MyPlayer.IsOnBoat && !player.IsOnBoat && MyPlayer.BoatSittingOn.Players.Count != SailingData.Instance.NumberSlotInBoat)
            {
                btnInviteBoat.gameObject.SetActive(true);
            }

            // Swap is offered only when the local player is captain and the target is a
            // non-captain on the same boat, compared by boat Index.
            if (MyPlayer.IsOnBoat && MyPlayer.IsCaptain && player.IsOnBoat && !player.IsCaptain && MyPlayer.BoatSittingOn.Index == player.BoatSittingOn.Index)
            {
                btnSwapCaptain.gameObject.SetActive(true);
            }
        }
    }

    public void ShowInfoPlayer()
    {
        objInfo.SetActive(true);
    }

    public void HideInfoPlayer()
    {
        objInfo.SetActive(false);
    }

    private void HideAllSkin() {
        foreach (var skin in skins)
        {
            skin.gameObject.SetActive(false);
        }
    }
    private void HideDetail(object obj)
    {
        // Restores the name labels to the global show-name setting, undoing the HideName call made
        // in ShowDetail.
        SailingGame.Instance.OnChangeShowName(SailingGame.Instance.IsShowPlayerName);
        objDetail.SetActive(false);
    }

    private void OnClickBtnDetail()
    {
        sailingDetailPlayer.Init(PlayerName);
    }

    void OnClickBtnInviteBoat()
    {
        Debug.LogError("PlayerName: " + PlayerName);
        objDetail.SetActive(false);
        SailingGame.Instance.OnChangeShowName(SailingGame.Instance.IsShowPlayerName);
        SailingGame.Instance.OnClickInviteBoat(UserId);
    }

    void OnClickBtnSwapCaptain()
    {
        Debug.LogError("PlayerName: " + PlayerName);
        SailingGame.Instance.OnClickSwapCaptain(UserId);
    }
}

/*
 * Avatar component for one player in the room. Init copies the player's name, id and level into
 * the nametag, points the controller at this avatar's camera, and equips their clothing. Clothing
 * ids are matched against the shop catalogue, and each match loads into the part slot for its body
 * position. When the avatar belongs to the local user, the shared skin record is updated as well.
 * A click on the avatar arrives through the selection component and opens that player's profile,
 * while MoveToPos and ChangeState switch between joystick movement and nav-mesh walking.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using com.ootii.Messages;
using DG.Tweening;
using Invector.vCharacterController;
using Brirovel.Common.Constants;
using Brirovel.Common.Enum;
using Brirovel.Utils;
using Newtonsoft.Json;
using Photon.Pun;
using UnityEngine;
using static Brirovel.Common.Constants.EnumTypeNPCErrorMessage;

public class WorldPlayer : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI txtName;
    [SerializeField] private TMPro.TextMeshProUGUI txtLevel;
    [SerializeField] private vThirdPersonCamera camera;
    [SerializeField] private vThirdPersonController vController;
    [SerializeField] private GameObject arrow;
    [SerializeField] private List<PartChange> shopPartChange;
    [SerializeField] private Camera captureCamera;

    [SerializeField] private List<GameObject> parts;
    [SerializeField] private WorldSelectPlayer worldSelectPlayer;

    [Header("NavMesh")]
    [SerializeField] private PlayerNavMesh navMesh;
    /// <summary>
    /// This reads the controller flag that SetSelfControl sets. Init uses it to pick the nametag
    /// values, so SetSelfControl must run before Init.
    /// </summary>
    public bool IsMine => vController.IsSelfControl;
    
    Vector3 _offsetCamera;
    
    public Rigidbody VRigidbody {
        get {
            if(_rTemp == null) {
                _rTemp = GetComponent<Rigidbody>();
            }
            return _rTemp;
        }
    }
    
    public string PlayerName { get; set; }
    public string UserId { get; set; }
    
    /// <summary>
    /// set Id NPC dang tuong tac
    /// </summary>
    public string IdNpcTarget { get; set; }

    public vThirdPersonController VThirdPersonController => vController;

    public vThirdPersonCamera VThirdPersonCamera => camera;
    
    public PlayerNavMesh NavMesh => navMesh;

    private Dictionary<BodyPositionEnum, string> _characterEquipments;
    private Rigidbody _rTemp;

    public void Start() 
    {
        // Every avatar receives every player-selected broadcast, and ShowProfileOther filters for
        // the one that was clicked.
        worldSelectPlayer.OnSelectAction = ShowProfileOther;
    }

    public void ShowCamera()
    {
        camera.gameObject.SetActive(true);
        camera.GetComponent<Camera>().enabled = true;
    }

    public void SetSelfControl()
    {
        vController.IsSelfControl = true;
    }

    public void Init(UserInMap playerData)
    {
        PlayerName = playerData.PlayerName;
        
        UserId = playerData.UserId;

        vController.DisplayName = PlayerName;

        // The local avatar shows the stored user's name and level; other avatars show the values
        // sent in playerData.
        txtName.text = IsMine ? Config.Instance.UserInfo.displayName : playerData.PlayerName;
        txtLevel.text = IsMine ? Config.Instance.UserInfo.level.ToString() : playerData.Level.ToString();
        
        vController.CameraMain = camera.transform;
       
        if(playerData.CharacterEquipments != null)
        {
            Debug.Log($"EDG {playerData.PlayerName} CharacterEquipments: " + JsonConvert.SerializeObject(playerData.CharacterEquipments));
            ChangeSkin(playerData.CharacterEquipments, playerData.PlayerName);
        }
        // A case-insensitive name match decides whether this avatar's picture is captured.
        if (txtName.text.ToLower().Equals(Config.Instance.UserInfo.displayName.ToLower()))
        {
            CaptureAvatar();
        }
      
    }

    public void ShowProfileOther(object data)
    {
        // The data must be a WorldPlayer, or the cast throws. Clicks on the local user's own
        // avatar are ignored.
        WorldPlayer worldPlayer = (WorldPlayer)data;
        if (worldPlayer.PlayerName.Equals(Config.Instance.UserInfo.displayName)) return;

        // Only the clicked avatar acts. It stores its user id for the profile manager, requests
        // that user's info, and opens the profile panel.
        if (worldPlayer.PlayerName.Equals(PlayerName))
        {
            Debug.LogError($"On click player {worldPlayer.PlayerName} user id {UserId}");
            Singleton<ProfileManager>.Instance.OtherUserId = this.UserId;
            API.GetUserInfoOther(this.UserId);
            UIGlobal.Instance.ShowProfileOther();
        }
    }

    

    public void SetLevel(string level)
    {
        txtLevel.text = level;
    }

    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments, string playerName)
    {
        // The dictionary itself is kept for GetCharacterEquipments. A missing position leaves its
        // id null, which matches no catalogue key.
        _characterEquipments = characterEquipments;
        characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out string headId);
        characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out string upperId);
        characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out string lowerId);
        characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out string footId);

        // Scans the whole catalogue, and each match is placed by the item's own type, not by the
        // position it was listed under.
        foreach (var itemdata in Singleton<ShopManager>.Instance.DicItemDatas)
        {
            if (itemdata.Key.Equals(headId) || itemdata.Key.Equals(upperId) || itemdata.Key.Equals(lowerId) || itemdata.Key.Equals(footId))
            {
                BodyPositionEnum body = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemdata.Value.itemType);
                ChangePart(body, itemdata.Value, playerName);
            }
        }
    }

    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo, string playerName)
    {
        // The slot index is the position's enum value minus one; for example, value 1 uses slot 0.
        // The order of shopPartChange must therefore follow the enum.
        int index = (int)position - 1;
        var item = itemInfo;
        shopPartChange[index].LoadPart(item.index, position, item.itemId);
        // Only the local user's changes are written to the shared skin record, with names compared
        // regardless of case.
        if (playerName.ToUpper().Equals(Config.Instance.UserInfo.displayName.ToUpper()))
        {
            Singleton<SkinManager>.Instance.SetPartSkin(position, item.itemId);
        }
    }


    public Dictionary<BodyPositionEnum, string> GetCharacterEquipments() 
    {
        return _characterEquipments;
    }

    public void HideCamera()
    {
        if(camera != null)
        {
            camera.gameObject.SetActive(false);
            camera.GetComponent<Camera>().enabled = false;
        }
        // Also makes the body kinematic with discrete collision detection, so physics no longer
        // moves this avatar.
        if(VRigidbody != null)
        {
            VRigidbody.isKinematic = true;
            VRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
        }
    }

    public void HideArrow()
    {
        arrow.SetActive(false);
    }

    public void HidePlayer()
    {
        this.gameObject.SetActive(false);
    }

    public void SetLayer(int layer)
    {
        this.gameObject.layer = layer;
    }

    [ContextMenu("capture")]
    public void CaptureAvatar()
    {
        Config.Instance.AvatarTexture = RenderTexture2D(captureCamera);
    }

    Texture2D RenderTexture2D(Camera _previewCamera)
    {
        return null;
    }

    public void MoveToPos(Vector3 posMove)
    {
        // Does nothing while the avatar is not grounded or when navMesh.ChecDisPos returns true
        // for the target.
        if (vController.isGrounded == false || navMesh.ChecDisPos(posMove)) return;
        ChangeState(StateMove.NavMesh);
        // ChangeState refuses the switch while there is joystick input, so the state is checked
        // again before walking.
        if (navMesh.StateMove == StateMove.NavMesh)
        {
            navMesh.MoveToPos(posMove);
        }
    }

    public void ChangeState(StateMove stateMove)
    {
        switch (stateMove)
        {
            // Returns to direct control: speed is reset, motion stopped, gravity turned on and the
            // nav agent turned off.
            case StateMove.Normal:
                navMesh.StateMove = stateMove;
                vController.ResetSpeed();
                VRigidbody.velocity = Vector3.zero;
                VRigidbody.useGravity = true;
                navMesh.SetAgentMove(false, vController.animator);
                break;
            case StateMove.NavMesh:
                // Nav-mesh mode is refused while there is movement input, which leaves the current
                // state unchanged.
                if(vController.input != Vector3.zero) break;
                // Switches to agent walking: motion stopped, gravity turned off, and the camera's
                // agent flag cleared and its rotation reset, then the agent turned on.
                navMesh.StateMove = stateMove;
                vController.ResetSpeed();
                VRigidbody.velocity = Vector3.zero;
                VRigidbody.useGravity = false;
                camera.isAgentMove = false;
                if (vController.input == Vector3.zero)
                {
                    camera.RotateDefault();
                }
                navMesh.SetAgentMove(true, vController.animator);
                break;
        }
    }
}

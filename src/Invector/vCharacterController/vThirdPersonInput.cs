/*
 * Drives one avatar, which is either the local player or a remote copy, as cc.IsSelfControl
 * decides. For the local player, Update reads keys and mouse into cc and the camera, and a
 * background thread repeatedly sends a snapshot of position, input and camera rotation through
 * SyncSocket. For a remote avatar, ReceiveSyncData keeps the latest packet whose name matches
 * cc.DisplayName. Each Update then applies that packet and shows or hides the avatar by its
 * distance from the local player. FixedUpdate runs the motor only while the local player's
 * StateMove is Normal.
 */
using System.Threading;

using DG.Tweening;

using Duck.Http.Service;

using DraneTia;

using System;

using System.Collections.Generic;


using Cysharp.Threading.Tasks;

using UnityEngine;

using UnityEngine.Events;

namespace Invector.vCharacterController
{
    /// <summary>
    /// Animator parameter hashes are computed once when the class is first used, so per-frame
    /// SetFloat calls pass an int instead of hashing a string.
    /// </summary>
    public static class vAnimatorParameters
    {
        public static int InputHorizontal = Animator.StringToHash("InputHorizontal");
        public static int InputVertical = Animator.StringToHash("InputVertical");
        public static int InputMagnitude = Animator.StringToHash("InputMagnitude");
        public static int IsGrounded = Animator.StringToHash("IsGrounded");
        public static int IsStrafing = Animator.StringToHash("IsStrafing");
        public static int IsSprinting = Animator.StringToHash("IsSprinting");
        public static int GroundDistance = Animator.StringToHash("GroundDistance");
    }

    /// <summary>
    /// vThirdPersonInput  Controller Handler for InputSystem
    /// </summary>
    public class vThirdPersonInput : MonoBehaviour
    {
        [HideInInspector]
        public vThirdPersonController cc;
        [HideInInspector]
        public vThirdPersonCamera tpCamera;
        [HideInInspector]
        public Camera cameraMain;

        // Input
        [Header("Controller Input")] public string horizontalInput = "Horizontal";

        public string verticalInput = "Vertical";

        [Header("Camera Input")] public string rotateCameraXInput = "Mouse X";

        public string rotateCameraYInput = "Mouse Y";

        public string scrollCameraInput = "Mouse ScrollWheel";

        /// <summary>
        /// Zoom keeps tpCamera.defaultDistance near 2.5 to 4.5, stepping by _zoomSpeed per second
        /// of scrolling.
        /// </summary>
        private float _zoomMinDistance = 2.5f;
        private float _zoomMaxDistance = 4.5f;

        private float _zoomSpeed = 5;
        protected SkinnedMeshRenderer Renderer;

        /// <summary>
        /// Background sender thread, started only for the self-controlled avatar.
        /// </summary>
        private Thread t;

        /// <summary>
        /// Keeps the sender loop running; cleared when this avatar is destroyed.
        /// </summary>
        private volatile bool _isSending;

        /// <summary>
        /// Mouse position at the previous frame while the right button is held, used to turn the
        /// camera by pixel deltas.
        /// </summary>
        private Vector3 lastPosition;

        /// <summary>
        /// Last received remote position, written by ReceiveSyncData and applied to the transform
        /// every frame by HandleReceiveData.
        /// </summary>
        private Vector3 position = new Vector3(0f, 0f, 0f);

        private SyncInput lastSendInput = new SyncInput();

        private float _timeSyncInput;

        /// <summary>
        /// Latest packet for this remote avatar, or null until one arrives; Update applies it each
        /// frame even if it has not changed.
        /// </summary>
        private SyncInput _recvSyncData;

        private WorldPlayerSkin PlayerSkin;

        private NameController NameUI;

        private SyncInput syncInputData;

        /// <summary>
        /// Global UI flag that gates every input path below; while set, movement, sprint and jump
        /// are forced off.
        /// </summary>
        private bool IsUIActive
        {
            get
            {
                return Config.IsUIActive;
            }
        }

        void OnJumpButtonClicked()
        {
            if (!IsUIActive && JumpConditions())
            {
                this.cc.Jump();
            }
        }

        void OnSprintButtonClicked()
        {
        }

        /// <summary>
        /// cc must be found before anything reads cc.IsSelfControl, so InitilizeController runs
        /// first. A remote avatar registers for packets and starts hidden until HandleVisibility
        /// finds it in range. ControlVisibility needs PlayerSkin and NameUI to exist among the
        /// children.
        /// </summary>
        protected virtual void Start()
        {
            Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
            InitilizeController();
            InitializeTpCamera();

            if (cc.IsSelfControl)
            {
                t = new Thread(SendSyncInput);
                // As a background thread, it does not keep the process alive after the main thread
                // ends.
                t.IsBackground = true;
                _isSending = true;
                t.Start();

                Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
                InitilizeController();
                InitializeTpCamera();
            }

            SyncSocket.receiveEvt.AddListener(ReceiveSyncData);

            PlayerSkin = GetComponentInChildren<WorldPlayerSkin>();
            NameUI = GetComponentInChildren<NameController>();
            if (!cc.IsSelfControl)
            {
                ControlVisibility(false);
            }
        }

        private void OnDisable()
        {
        }

        private void OnDestroy()
        {
            _isSending = false;
            SyncSocket.receiveEvt.RemoveListener(ReceiveSyncData);
        }


        protected virtual void FixedUpdate()
        {
            // This reads the local player's StateMove even on a remote avatar, so remote motors
            // also stop while the local player moves by NavMesh.
            if (Singleton<Config>.Instance.MyPlayer.NavMesh.StateMove == StateMove.Normal)
            {
                cc.UpdateMotor();
                cc.ControlLocomotionType();
                cc.ControlRotationType();
            }
            // Zeroing InputMagnitude makes the animator blend to idle while a UI panel holds
            // focus.
            if (IsUIActive)
            {
                cc.ResetSpeed();
                cc.animator.SetFloat(vAnimatorParameters.InputMagnitude, 0);
            }
        }

        protected virtual void Update()
        {
            // Input is read before UpdateAnimator, so the animator sees this frame's cc.input.
            InputHandle();
            if (!cc.IsSelfControl || Singleton<Config>.Instance.MyPlayer.NavMesh.StateMove == StateMove.Normal)
            {
                cc.UpdateAnimator();
                if (!cc.IsSelfControl)
                {
                    HandleReceiveData(_recvSyncData);
                    HandleVisibility(_recvSyncData);
                }
            }

            ZoomCamera();
        }

        public virtual void OnAnimatorMove()
        {
            
            if (!IsUIActive && cc != null && cc)
                cc.ControlAnimatorRootMotion();
        }

        protected virtual void InitilizeController()
        {
            cc = GetComponent<vThirdPersonController>();

            if (cc != null)
                cc.Init();
        }

        protected virtual void InitializeTpCamera()
        {
            if (tpCamera == null)
            {
                tpCamera = GetComponentInChildren<vThirdPersonCamera>();
                if (tpCamera == null)
                    return;
                if (tpCamera)
                {
                    tpCamera.SetMainTarget(this.transform);
                    tpCamera.Init();
                }
            }
        }


        private bool _isSync
        {
            get
            {
                return _timeSyncInput >= 1 / Config.NumberSyncInputPerSecond;
            }
        }
        protected virtual void InputHandle()
        {
            if (IsUIActive)
            {
                return;
            }
            if (cc.IsSelfControl)
            {
                cc.UpdateMoveDirection(cc.CameraMain.rotation);
                MoveInput();
                CameraInput();
                SprintInput();
                StrafeInput();
                JumpInput();
            }
        }

        private bool IsNotMoving
        {
            get { return cc.input.x == 0 && cc.input.z == 0; }
        }

        /// <summary>
        /// Loops for the life of the thread, queuing SendSync through UnityMainThread each pass and
        /// then sleeping. The moving interval is 1000 / NUMBER_OF_SOCKET_MSG rounded, so a value of
        /// 20 would give 50 ms.
        /// </summary>
        void SendSyncInput()
        {
            while (_isSending)
            {
                /*
                 * note: 
                 * when send and receive data then it make control ping pong 
                 * so we need to think player is moving or not 
                 * if not moving we can send on 1000ms
                 */
                UnityMainThread.Instance.StartSyncAction(() =>
                {
                    if (_isSending && cc.IsSelfControl)
                    {
                        SendSync();
                    }
                });

                var sleepTime = IsNotMoving ? 1000 : (int)Mathf.RoundToInt(1000 / Constants.NUMBER_OF_SOCKET_MSG);

                Thread.Sleep(sleepTime);
            }
        }
        /// <summary>
        /// Rounds to a number of decimal places by scaling, rounding and scaling back. For example,
        /// Round(0.12345f, 3) gives mult 1000, 123.45 rounds to 123, and the result is 0.123.
        /// </summary>
        public static float Round(float value, int digits)
        {
            float mult = Mathf.Pow(10.0f, (float)digits);
            return (float)Math.Round(value * mult) / mult;
        }

        /// <summary>
        /// Builds a fresh SyncInput from the controller's current state. Rotation is sent as raw
        /// quaternion components of the camera, which HandleReceiveData rebuilds field by field.
        /// </summary>
        private void SendSync()
        {
            if (cc == null)
                return;
            syncInputData = new SyncInput()
            {
                PlayerName = Singleton<Config>.Instance.UserInfo.displayName,
                PositionX = this.cc.transform.position.x,
                PositionY = this.cc.transform.position.y,
                PositionZ = this.cc.transform.position.z,
                JumpInput = this.cc.isJumping,
                SprintInput = this.cc.isSprinting,
                HorizontalInput = this.cc.input.x,
                VerticalInput = this.cc.input.z,
                RotationX = this.cc.CameraMain.rotation.x,
                RotationY = this.cc.CameraMain.rotation.y,
                RotationZ = this.cc.CameraMain.rotation.z,
                RotationW = this.cc.CameraMain.rotation.w,
            };

            SyncSocket.SendSyncInput(syncInputData);
        }

        /// <summary>
        /// Every avatar receives every packet, and only one whose PlayerName equals this avatar's
        /// DisplayName, ignoring case, is kept. The self-controlled avatar ignores all packets.
        /// </summary>
        private void ReceiveSyncData(SyncInput syncInputData)
        {
            if (!cc.IsSelfControl)
            {
                SyncInput data = syncInputData;

                if (!data.PlayerName.ToUpper().Equals(cc.DisplayName.ToUpper()))
                    return;

                _recvSyncData = data;

                position = new Vector3(data.PositionX, data.PositionY, data.PositionZ);
            }
        }

        private void ControlVisibility(bool isVisible)
        {
            PlayerSkin.gameObject.SetActive(isVisible);
            NameUI.gameObject.SetActive(isVisible);
        }

        /// <summary>
        /// Tweens each renderer's material alpha to 1 or 0 over one second with DOTween.
        /// </summary>
        private void FadePlayer(bool isVisible)
        {
            var randers = PlayerSkin.GetComponentsInChildren<Renderer>();
            foreach (var r in randers)
            {
                r.material.DOFade(isVisible ? 1 : 0, 1);
            }
        }

        /// <summary>
        /// The range test is a square on the X and Z axes around the local player; height is
        /// ignored. An avatar is out of range if either axis gap exceeds MAX_DISTANCE.
        /// </summary>
        private void HandleVisibility(SyncInput recvSyncData)
        {
            recvSyncData = _recvSyncData;
            if (recvSyncData == null)
                return;

            var myPlayer = Singleton<Config>.Instance.MyPlayer;

            if (myPlayer == null || myPlayer.gameObject == null)
                return;

            Vector3 myPos = new Vector3(myPlayer.transform.position.x, myPlayer.transform.position.y, myPlayer.transform.position.z);
            Vector3 otherPos = new Vector3(recvSyncData.PositionX, recvSyncData.PositionY, recvSyncData.PositionZ);

            float distanceX = Mathf.Abs(myPos.x - otherPos.x);
            float distanceZ = Mathf.Abs(myPos.z - otherPos.z);

            if (distanceX > Constants.MAX_DISTANCE || distanceZ > Constants.MAX_DISTANCE)
            {
                if (PlayerSkin.gameObject.activeInHierarchy)
                {
                    // PlayerVisible is updated only when the skin was actually shown, so the name
                    // is removed once per transition.
                    Singleton<SyncData>.Instance.PlayerVisible.Remove(recvSyncData.PlayerName);
                    ControlVisibility(false);
                }
                // The large coordinates are written into the stored packet itself, so later frames
                // keep treating it as out of range until a new packet replaces _recvSyncData.
                recvSyncData.PositionX = 999999999.0f;
                recvSyncData.PositionZ = 999999999.0f;
                return;
            }
            else
            {
                // Contains guards the list, so each name appears at most once.
                if (!Singleton<SyncData>.Instance.PlayerVisible.Contains(recvSyncData.PlayerName))
                {
                    Singleton<SyncData>.Instance.PlayerVisible.Add(recvSyncData.PlayerName);
                }
            }

            ControlVisibility(true);
        }
        /// <summary>
        /// Applies one packet to a remote avatar. The sender's camera rotation sets the move
        /// direction first, so the copied horizontal and vertical input is interpreted relative to
        /// the sender's view. The position is then snapped, not interpolated.
        /// </summary>
        private void HandleReceiveData(SyncInput data)
        {
            if (data == null)
                return;

            // Marking: Make ThirdPersonCamera Rotation sync when Reveiving Data
            Quaternion target;
            target.x = data.RotationX;
            target.y = data.RotationY;
            target.z = data.RotationZ;
            target.w = data.RotationW;
            cc.UpdateMoveDirection(target);

            this.transform.position = position;

            // A received jump only fires if this copy also meets JumpConditions locally.
            if (JumpConditions() && data.JumpInput)
            {
                cc.Jump();
            }

            cc.input.x = data.HorizontalInput;
            cc.input.z = data.VerticalInput;
            cc.Sprint(data.SprintInput);
        }

        /// <summary>
        /// When IsUseKeyCode is set, scroll zoom is disabled. Bounds are checked before each step,
        /// so distance can land up to one step past them; at 4.45 with deltaTime 0.02 the step is
        /// 0.1, giving 4.55.
        /// </summary>
        private void ZoomCamera()
        {
            if (Singleton<Config>.Instance.IsUseKeyCode)
            {
                return;
            }
            if (Input.GetAxis(scrollCameraInput) < 0f)
            {
                if (tpCamera.defaultDistance >= _zoomMaxDistance)
                {
                    return;
                }
                float move = _zoomSpeed * Time.deltaTime;
                tpCamera.defaultDistance += move;
            }
            if (Input.GetAxis(scrollCameraInput) > 0f)
            {
                if (tpCamera.defaultDistance <= _zoomMinDistance)
                {
                    return;
                }
                float move = _zoomSpeed * Time.deltaTime;
                tpCamera.defaultDistance -= move;
            }
        }

        #region Basic Locomotion Inputs

        /// <summary>
        /// Axes are rounded to three decimals, so the values SendSync sends carry at most that
        /// precision.
        /// </summary>
        public virtual void MoveInput()
        {
            if (!IsUIActive)
            {
                cc.input.x = Round(Input.GetAxis(horizontalInput), 3);
                cc.input.z = Round(Input.GetAxis(verticalInput), 3);
                // Any key movement while the player is NavMesh-driven hands control back to Normal
                // and skips the rest for this frame.
                if ((cc.input.x != 0 || cc.input.z != 0)
                    && Singleton<Config>.Instance.MyPlayer.NavMesh.StateMove == StateMove.NavMesh)
                {
                    Singleton<Config>.Instance.MyPlayer.ChangeState(StateMove.Normal);
                    return;
                }
            }
            else
            {
                cc.input.x = cc.input.z = 0;
            }
        }

        /// <summary>
        /// Rotation comes only from the pixel delta while the right mouse button is held. The press
        /// frame resets lastPosition, so the first delta is zero.
        /// </summary>
        protected virtual void CameraInput()
        {
            if (!tpCamera)
                return;
            var Xinput = Input.GetAxis(rotateCameraXInput);
            var Yinput = Input.GetAxis(rotateCameraYInput);

            if (Input.GetMouseButtonDown(1))
                lastPosition = Input.mousePosition;

            if (Input.GetMouseButton(1))
            {
                var X = Input.mousePosition - lastPosition;
                tpCamera.RotateCamera(X.x, X.y);
                lastPosition = Input.mousePosition;
                if (X.x != 0 || X.y != 0)
                {
                    // The flag is only ever set here, never cleared.
                    tpCamera.isAgentMove = true;
                }
            }
        }

        protected virtual void StrafeInput()
        {
            if (!IsUIActive && (bool)UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.strafeInput))
                cc.Strafe();
        }

        /// <summary>
        /// Sprinting follows the key: pressing starts it and releasing stops it, and an active UI
        /// forces it off.
        /// </summary>
        protected virtual void SprintInput()
        {
            if (!IsUIActive)
            {
                if ((bool)UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.sprintInput))
                {
                    cc.Sprint(true);
                }
                else if ((bool)UIGlobal.Instance && Input.GetKeyUp(UIGlobal.Instance.MobileInput.sprintInput))
                {
                    cc.Sprint(false);
                }
            }
            else
            {
                cc.Sprint(false);
            }
        }

        /// <summary>
        /// A jump needs a grounded character on a slope below slopeLimit, not already jumping and
        /// not stopped.
        /// </summary>
        protected virtual bool JumpConditions()
        {
            if (cc.isGrounded)
            {
                return cc.isGrounded && cc.GroundAngle() < cc.slopeLimit && !cc.isJumping && !cc.stopMove;
            }
            else
            {
                return false;
            }
        }

        protected virtual void JumpInput()
        {
            if (!IsUIActive && (bool)UIGlobal.Instance && Input.GetKeyDown(UIGlobal.Instance.MobileInput.jumpInput))
                cc.Jump();
        }

        #endregion
    }
}

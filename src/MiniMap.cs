/*
 * Drives a minimap camera in two modes. In the default mode, LateUpdate keeps the orthographic
 * camera over the local player at the camera's own height. OnClickedMiniMap(true) switches to the
 * zoomed mode: it swaps the panels, sets the closest zoom and resets the slider. In that mode,
 * Update handles scroll-wheel zoom and Escape, and LateUpdate handles dragging, slider zoom and
 * background clicks, which close the map. SetAreaClick raycasts the UI under the pointer to
 * classify each press. IsReadyMove keeps panning inside per-map bounds that Start picks with
 * Config.IndexMap.
 */
using System.Collections.Generic;
using DraneTia;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MiniMap : MonoBehaviour
{
    [SerializeField] private Button exitButton;

    [SerializeField] private TMP_Text introtext;
    [SerializeField] private GameObject bgMinimap;
    [SerializeField] private GameObject miniMapZoomed;
    [SerializeField] private GameObject bGMinimap;
    [SerializeField] private GameObject miniMapDefault;

    [Header("Zoom cam")]
    [SerializeField] private Camera minimapCam;
    /// <summary>
    /// Zoomed-mode size range; scroll and slider keep orthographicSize between sizeCamMin and
    /// sizeCamMax, while sizeCamDf is the size used by the default view.
    /// </summary>
    [SerializeField] float sizeCamMax = 50f;
    [SerializeField] float sizeCamMin = 30f;
    [SerializeField] float sizeCamDf = 20f;
    [SerializeField] float zoomSpeed = 5.0f;
    /// <summary>
    /// Fraction of the remaining distance the camera covers each frame while dragging.
    /// </summary>
    [SerializeField] float smoothSpeed = 0.25f;

    #region MAPINFO
    /// <summary>
    /// Map prefabs indexed by Config.IndexMap; lstAreaInfo, lstPosCamMin and lstPosCamMax are read
    /// with the same index.
    /// </summary>
    [SerializeField] private List<GameObject> lstMapOb;
    [SerializeField] private Transform posCreateMap;
    #endregion
    
    #region MOVE MAP
    [SerializeField] private RectTransform minimapMax;
    private int _mapSelected;
    /// <summary>
    /// Cached lazily by SetPosition once LobbyRoomManager has a local player.
    /// </summary>
    private Transform _player;
    private bool _zoomMap = false;
    /// <summary>
    /// Pointer position from the previous frame of a drag, so each frame pans by the delta since
    /// then.
    /// </summary>
    private Vector3 _lastPosClick;
    private Vector3 _distance = new Vector3();
    private Vector3 _posMoveNew;
    /// <summary>
    /// Pan bounds: x is compared with the camera's world x and y with its world z, as IsReadyMove
    /// shows.
    /// </summary>
    private Vector2 _posCamMin;
    private Vector2 _posCamMax;
    [SerializeField] private List<Vector2> lstPosCamMin;
    [SerializeField] private List<Vector2> lstPosCamMax;
    #endregion
    
    #region SLIDER
    [SerializeField] private Slider slider;
    #endregion
    
    #region IN MAP
    [SerializeField] private List<AreaInmapInfoMain> lstAreaInfo;
    [SerializeField] private AreaInMap areaInMap;
    /// <summary>
    /// Result of the latest SetAreaClick, also read on release to decide whether to close the
    /// zoomed view.
    /// </summary>
    private AreaClick typeClick;
    #endregion

    /// <summary>
    /// Set in Awake, so components such as MinimapUIController can reach it from their own Start or
    /// later.
    /// </summary>
    public static MiniMap Instance;
    [SerializeField] private GraphicRaycaster m_Raycaster;
    private PointerEventData m_PointerEventData;
    private EventSystem m_EventSystem;

    private void Awake()
    {
        Instance = this;
        
    }

    private void Start()
    {
        exitButton.onClick.AddListener(OnExitButtonClicked);
        
        SetMiniMap();
        
        m_EventSystem = GetComponent<EventSystem>();
    }

    void Update()
    {
        // Scroll zoom and Escape apply only in the zoomed view.
        if (!_zoomMap) return;

        ZoomCamScroll();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickedMiniMap(false);
        }
        
        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log(minimapCam.transform.position);
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the camera follows the player position for the
    /// current frame.
    /// </summary>
    void LateUpdate()
    {
        if (_zoomMap)
        {
            MoveMiniMap();
            MoveToPlayer();
        }
        else
        {
            SetPosition();
        }
    }

    /// <summary>
    /// The call that first finds the player only caches its transform and returns, so following
    /// starts on the next frame; after that it copies the player's x and z and keeps the camera's
    /// height.
    /// </summary>
    private void SetPosition()
    {
        if (_player == null)
        {
            if (LobbyRoomManager.LocalPlayerInstance == null)
                return;

            _player = LobbyRoomManager.LocalPlayerInstance.transform;
            return;
        }

        Vector3 posNew = _player.position;
        posNew.y = minimapCam.transform.position.y;
        minimapCam.transform.position = posNew;
    }

    private void OnExitButtonClicked()
    {
        OnClickedMiniMap(false);
    }

    /// <summary>
    /// Leaves the panels and camera size in the same state as OnClickedMiniMap(false).
    /// </summary>
    public void ResetDefaultMiniMap()
    {
        _zoomMap = false;
        minimapCam.orthographicSize = sizeCamDf;
        bGMinimap.SetActive(true);
        miniMapDefault.SetActive(true);
        exitButton.gameObject.SetActive(false);
        bgMinimap.SetActive(false);
        miniMapZoomed.SetActive(false);
    }

    public void OnClickedMiniMap(bool _zoomMap)
    {
        // The parameter shadows the field, so the field is set through this.
        this._zoomMap = _zoomMap;
        if (_zoomMap)
        {
            // Zoomed mode opens at the closest size, which ValueZoom maps to 0, matching the
            // slider reset.
            minimapCam.orthographicSize = sizeCamMin;
            SetValueSlider(0);
            bGMinimap.SetActive(false);
            miniMapDefault.SetActive(false);
            exitButton.gameObject.SetActive(true);
            bgMinimap.SetActive(true);
            miniMapZoomed.SetActive(true);
        }
        else
        {
            minimapCam.orthographicSize = sizeCamDf;
            bGMinimap.SetActive(true);
            miniMapDefault.SetActive(true);
            exitButton.gameObject.SetActive(false);
            bgMinimap.SetActive(false);
            miniMapZoomed.SetActive(false);
        }
    }
    
    #region MOVE MAP

    /// <summary>
    /// Config.IndexMap must be a valid index in all four per-map lists; the chosen prefab is
    /// instantiated under posCreateMap.
    /// </summary>
    private void SetMiniMap()
    {
        _mapSelected = Singleton<Config>.Instance.IndexMap;
        Instantiate(lstMapOb[_mapSelected], posCreateMap);
        areaInMap.LstAreaInfo = lstAreaInfo[_mapSelected].LstAreaMapInfo;

        _posCamMin = lstPosCamMin[_mapSelected];
        _posCamMax = lstPosCamMax[_mapSelected];
    }

    /// <summary>
    /// Scrolling down widens and scrolling up narrows by zoomSpeed, each checked against the limit
    /// first; with the defaults 30, 50 and 5 the size steps 30, 35 … 50, and the slider gets 0,
    /// 0.25 … 1.
    /// </summary>
    private void ZoomCamScroll()
    {
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (minimapCam.orthographicSize >= sizeCamMax) return;
            minimapCam.orthographicSize += zoomSpeed;
            SetValueSlider(ValueZoom());
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (minimapCam.orthographicSize <= sizeCamMin) return;
            minimapCam.orthographicSize -= zoomSpeed;
            SetValueSlider(ValueZoom());
        }
    }

    private void MoveInMap()
    {
    }

    /// <summary>
    /// The area is classified on press and again every held frame, so a drag pans only while the
    /// pointer is over the minimap panel, and a press on the slider zooms only while it stays
    /// there.
    /// </summary>
    private void MoveMiniMap()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SetAreaClick();
            if (typeClick == AreaClick.MiniMap)
            {
                _lastPosClick = Input.mousePosition;
            }
        }

        if (Input.GetMouseButton(0))
        {
            SetAreaClick();
            switch (typeClick)
            {
                case AreaClick.Slider:
                    ZoomCamSlider();
                    break;
                case AreaClick.MiniMap:
                    // Screen y moves the camera against world x and screen x along world z: a drag
                    // 10 px right and 4 px up targets x−4, z+10, and a 0.25 lerp moves x−1, z+2.5
                    // this frame.
                    _distance = Input.mousePosition - _lastPosClick;
                    _lastPosClick = Input.mousePosition;

                    if (_distance.x == 0 && _distance.y == 0) break;

                    _posMoveNew = new Vector3(minimapCam.transform.position.x - _distance.y,
                        minimapCam.transform.position.y, minimapCam.transform.position.z + _distance.x);

                    // An out-of-bounds target skips the whole move for this frame instead of
                    // clamping it.
                    if (!IsReadyMove(_posMoveNew)) break;

                    minimapCam.transform.position = Vector3.Lerp(minimapCam.transform.position, _posMoveNew, smoothSpeed);
                    break;
            }
        }

        // After closing, typeClick is set to UI so a stale Background value cannot close the map
        // on a later release before a new press is classified.
        if (Input.GetMouseButtonUp(0) && typeClick == AreaClick.Background)
        {
            OnClickedMiniMap(false);
            typeClick = AreaClick.UI;
        }
        
    }

    /// <summary>
    /// G re-centres the camera on the player through SetPosition; L logs the camera position.
    /// </summary>
    private void MoveToPlayer()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            SetPosition();
        }
        
        if (Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log("posCam_" + minimapCam.transform.position);
        }
    }

    /// <summary>
    /// The bounds are exclusive: with min (-10, -20) and max (10, 20), x = 10 or z = -20 is
    /// rejected.
    /// </summary>
    private bool IsReadyMove(Vector3 posMove)
    {
        if (!(_posCamMin.x < posMove.x && posMove.x < _posCamMax.x &&
              _posCamMin.y < posMove.z && posMove.z < _posCamMax.y))
        {
            return false;
        }

        return true;
    }
    #endregion MOVE MAP

    /// <summary>
    /// Two or fewer hits count as the background. Otherwise, the first hit in raycast order whose
    /// name matches the minimap panel, "ZoomMap" or "MapInfo" decides. If none matches, typeClick
    /// keeps its previous value.
    /// </summary>
    private void SetAreaClick()
    {
        m_PointerEventData = new PointerEventData(m_EventSystem);
        m_PointerEventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        m_Raycaster.Raycast(m_PointerEventData, results);
        if (results.Count <= 2)
        {
            typeClick = AreaClick.Background;
            return;
        }

        foreach (var obHit in results)
        {
            // Matches by GameObject name, not by reference.
            if (obHit.gameObject.name == minimapMax.gameObject.name)
            {
                typeClick = AreaClick.MiniMap;
                return;
            }

            if (obHit.gameObject.name.Equals("ZoomMap"))
            {
                typeClick = AreaClick.Slider;
                return;
            }

            if (obHit.gameObject.name.Equals("MapInfo"))
            {
                typeClick = AreaClick.UI;
                return;
            }
        }
    }

    #region SLIDER

    private void SetValueSlider(float value)
    {
        slider.value = value;
    }

    /// <summary>
    /// Inverse of ValueZoom: slider 0.5 gives 30 + 0.5 × 20 = 40 with the defaults.
    /// </summary>
    private void ZoomCamSlider()
    {
        minimapCam.orthographicSize = sizeCamMin + (slider.value * (sizeCamMax - sizeCamMin));
    }

    /// <summary>
    /// Maps the size into the slider's 0..1 range: size 40 with range 30..50 gives 0.5.
    /// </summary>
    private float ValueZoom()
    {
        return (minimapCam.orthographicSize - sizeCamMin) / (sizeCamMax - sizeCamMin);
    }
    #endregion
}

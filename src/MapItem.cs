/*
 * One entry in the map list. Init shows the map's player count. A join click stores the chosen map
 * in Config, hides the list, opens the UDP connection for it and requests NPC positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DraneTia;

public class MapItem : MonoBehaviour {
    [SerializeField] private int mapId;
    [SerializeField] private Image imgBackground;
    [SerializeField] private Text txtName;
    [SerializeField] private Image imgPopuFill;
    [SerializeField] private Text txtPopulation;
    [SerializeField] private Button btnBuy;
    [SerializeField] private Button btnInfor;
    [SerializeField] private Button btnJoinGame;
    [SerializeField] private bool isRandom;
    void Start () {
        btnJoinGame.onClick.AddListener (OnClickJoinGame);
    }

    public void Init () {
        btnBuy.gameObject.SetActive (false);
        btnInfor.gameObject.SetActive (false);
        txtPopulation.text = Config.Instance.MapIds[mapId].amountOfPlayer.ToString ();
    }

    private void OnClickJoinGame () {
        Login.Instance.ShowLoadingSocket ();
        if (isRandom) {
            // Random.Range with ints excludes the maximum, so this picks 0, 1 or 2 and overwrites
            // mapId for later Init calls.
            this.mapId = Random.Range (0, 3);
        }
        
        Config.Instance.IndexMap = mapId;
        DraneTia.APIDataType.MapId map = Config.Instance.MapIds[mapId];
        // ConnectUDP below is given Config.Instance.MapId, so it must be set first.
        Config.Instance.MapId = map.id;
        Login.Instance.HideMapSelection ();
        ConnectUDP (Config.Instance.MapId);
        API.GetNpcPosition();
    }

    private void ConnectUDP(string mapId) {
        API.ConnectUdp(mapId);
    }
}

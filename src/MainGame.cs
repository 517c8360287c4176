/*
 * Registers itself as the static Instance, marks Config as in the main scene and resets the
 * minimap once it exists.
 */
using UnityEngine;

public class MainGame : MonoBehaviour
{
    public static MainGame Instance;
    [SerializeField] private GameObject waitingPanel;
    
    private void Awake() {
        Instance = this;
        Config.Instance.SceneStatus = SceneStatus.IN_MAIN_SCENE;
    }

    void Start()
    {
        Brirovel.Room.RoomOptionParam.Instance.isMasterClientViewer = false;
    }

    public async void ResetDefaultMiniMap () {
        // Polls every 100 ms with no limit; callers cannot await this async void method.
        while (MiniMap.Instance == null) {
            await System.Threading.Tasks.Task.Delay (100);
        }

        MiniMap.Instance?.ResetDefaultMiniMap();
    }

    public void ShowWaitingPanel () {
        waitingPanel.SetActive (true);
    }
}

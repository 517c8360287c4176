/*
 * Settings scene controller. Start hides the loading overlay, binds the buttons and loads the
 * volume slider from Config.Instance.BgVolume. The close paths remove the Setting scene and call
 * SetNotUseKeyCode. The other buttons open the sound panel, move the player to the default
 * position, log out or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using DraneTia;
using UnityEngine.Android;
using UnityEngine.SceneManagement;

public class Setting : MonoBehaviour
{
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnChangePosition;
    [SerializeField] private Button btnSoundSetting;
    [SerializeField] private Button btnQuitApp;
    [SerializeField] private Button btnExit;
    [SerializeField] private Button btnLogout;

    [Header ("Sound Panel")]
    [SerializeField] private Transform soundPanel;
    [SerializeField] private Button btnCloseSoundPanel;
    [SerializeField] private Image imgBgOff;
    [SerializeField] private Image imgBgOn;
    [SerializeField] private Slider sliderVolume;
    void Start()
    {
        // for scene load
        Singleton<LoadingManager>.Instance.Hide();
        // RemoveAllListeners drops only listeners added from code, not ones set in the Inspector,
        // before each handler is added; Back and Exit share OnClickBack.
        btnBack.onClick.RemoveAllListeners();
        btnBack.onClick.AddListener(OnClickBack);
        btnExit.onClick.RemoveAllListeners();
        btnExit.onClick.AddListener(OnClickBack);
        btnChangePosition.onClick.RemoveAllListeners();
        btnChangePosition.onClick.AddListener(OnClickChangePosition);
        btnSoundSetting.onClick.RemoveAllListeners();
        btnSoundSetting.onClick.AddListener(OnClickSetupSound);
        btnQuitApp.onClick.RemoveAllListeners();
        btnQuitApp.onClick.AddListener(OnQuitApp);
        btnCloseSoundPanel.onClick.AddListener(OnClickCloseSoundPanel);
        btnLogout.onClick.RemoveAllListeners();
        btnLogout.onClick.AddListener(OnClickLogout);

        LoadSetupSound();
    }

    private void LoadSetupSound () {
        sliderVolume.value = Config.Instance.BgVolume;
        // Only exactly 0 shows the off icon, and any positive value shows the on icon.
        imgBgOff.gameObject.SetActive(sliderVolume.value == 0);
        imgBgOn.gameObject.SetActive(sliderVolume.value > 0);
        // The listener is added after the slider value is set, so loading the stored volume does
        // not call OnVolumeChange.
        sliderVolume.onValueChanged.AddListener (OnVolumeChange);
    }
    

    private void OnVolumeChange (float value) {
        Config.Instance.BgVolume = value;
        imgBgOff.gameObject.SetActive(value == 0);
        imgBgOn.gameObject.SetActive(value > 0);
    }
    
    private void OnClickCloseSoundPanel () {
        soundPanel.gameObject.SetActive (false);
    }

    private void OnQuitApp()
    {
        // Sockets are closed before Application.Quit, which is ignored in the Editor.
        UnityMainThread.CloseAllSockets();
        Application.Quit();
    }

    private void OnClickLogout () {
        // The saved UserData key is deleted before returning to login, and the player's current
        // position is then captured and saved.
        PlayerPrefs.DeleteKey ("UserData");
        UnityMainThread.Instance.ReturnToLogin ();
        PlayerPositionSave.Instance.GetPlayerPosition (Config.Instance.MyPlayer.gameObject.transform.position);
        PlayerPositionSave.Instance.SavePlayerPosition ();
    }

    private void OnClickSetupSound () {
        soundPanel.gameObject.SetActive (true);
    }

    private void OnClickChangePosition () {
        LobbyRoomManager.Instance.SetDefaultPosition ();
        SceneBase.Instance.RemoveScene ("Setting");
        Config.Instance.SetNotUseKeyCode();
    }

    private void OnClickBack()
    {
        SceneBase.Instance.RemoveScene("Setting");
        // UIGlobal.Update sets Config.Instance.IsUseKeyCode when Escape opens this scene and
        // ignores Escape while it stays true; both close paths here call SetNotUseKeyCode.
        Config.Instance.SetNotUseKeyCode();
    }
}

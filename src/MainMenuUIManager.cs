/*
 * Scene-wide access point for showing and hiding the login, main, custom and waiting panels and
 * for setting the waiting panel's progress text. Awake stores the instance so that other code can
 * call these methods through it.
 */
using Duck;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Duck.Http;
using DraneTia.APIDataType;
using DraneTia;
using PlayFab;
using PlayFab.ClientModels;
using Brirovel;
using Duck.Http.Service;
using static MainMenuUIManager;
using UnityEngine.Events;
public class MainMenuUIManager : MonoBehaviour
{
    #region Instance
    public static MainMenuUIManager Instance;
    [SerializeField] GameObject LoginMenu;
    [SerializeField] GameObject RegisterMenu;
    [SerializeField] GameObject MainMenu;
    [SerializeField] GameObject Custom;
    [SerializeField] GameObject WaitForResposePanel;
    [SerializeField] TMP_Text progressValue;
    private void Awake()
    {
        Instance = this;
    }
    #endregion
    public void ControlLoginMenu(bool active)
    {
        LoginMenu.SetActive(active);
    }

    public void ControlMainMenu(bool active)
    {
        MainMenu.SetActive(active);
    }

    public void ControlCustomMenu(bool active)
    {
        Custom.SetActive(active);
    }
    public void ControlLoadingMenu(bool active)
    {
        WaitForResposePanel.SetActive(active);
    }
    public void SetProgressBarValue(string progress)
    {
        progressValue.text = progress;
    }

    public Slider GetProgressBar()
    {
        // Returns null when no waiting panel is assigned. Otherwise it returns the first Slider
        // found under that panel, which is also null if there is none.
        if (WaitForResposePanel == null)
        {
            return null;
        }
        return WaitForResposePanel.GetComponentInChildren<Slider>();
    }
}

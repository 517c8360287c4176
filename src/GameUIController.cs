/*
 * Owns the game's panels and shows one of them according to the static menu state, turning it on
 * again every frame from Update. ClearUIGame hides all panels, but the panel tied to the current
 * state comes back on the next frame. Callers therefore change myMenuState as well, as OnGamePlay
 * and ReadyToChooseLevel do.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    public static GameUIController Instance;

    [Header("Game Play Panel")] public GameObject GamePanel;
    public GameObject ResultLevelPanel;
    public GameObject ReadyPanel;
    public GameObject ChoosingLevelPanel;
    [SerializeField] private Text CountDownText;
    [SerializeField] private GamePanelController GamePanelController;
    [SerializeField] private Button BackToMainScene;

    public static MenuState myMenuState;

    private void Awake()
    {
        Instance = this;
        myMenuState = MenuState.Menu;
    }

    private void Start()
    {
        ClearUIGame();
    }

    // Update is called once per frame
    private void Update()
    {
        ManageStateUI();
    }

    private void ManageStateUI()
    {
        switch (myMenuState)
        {
            case MenuState.Menu:
                ReadyPanel.SetActive(true);
                break;
            case MenuState.Over:
                ResultLevelPanel.SetActive(true);
                break;
            case MenuState.ChooseLevel:
                ChoosingLevelPanel.SetActive(true);
                break;
            case MenuState.Play:
                break;
        }
    }

    public void ClearUIGame()
    {
        // Each reference is tested first so that unassigned or destroyed panels are skipped.
        if (GamePanel)
            GamePanel.SetActive(false);
        if (ResultLevelPanel)
            ResultLevelPanel.SetActive(false);
        if (ReadyPanel)
            ReadyPanel.SetActive(false);
        if (ChoosingLevelPanel)
            ChoosingLevelPanel.SetActive(false);
    }

    public void OnGamePlay()
    {
        ClearUIGame();
        myMenuState = MenuState.Play;
        GamePanel.SetActive(true);
        // OnReplayGame removes leftover balloons and reloads the current level's questions,
        // restarting the round.
        GamePanelController.OnReplayGame();
    }

    public void ReadyToChooseLevel()
    {
        ClearUIGame();
        myMenuState = MenuState.ChooseLevel;
    }

    private void DisplayTime(float timeToDisplay)
    {
        // Same formatting as the game panel: one second is added, so 0 shows 00:01.
        timeToDisplay += 1;

        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        CountDownText.text = $"{minutes:00}:{seconds:00}";
    }
}

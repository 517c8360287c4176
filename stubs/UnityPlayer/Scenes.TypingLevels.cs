// Stand-in for what an editor user gives the typing prototypes put in with `add` (their scene and prefabs are not
// available here): the typing-levels game under GameController, and the tuning form of TypingAuto.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        // The levels game: its data reader, and its UI (the ready panel's play button, a button per level of
        // levelconfig.json on the level choice, the typing panel with balloon and arrow prefabs, the result panel).
        private static void FillGameController(string path)
        {
            GameObject go = Player.Find(path);
            string root = path + "/";
            go.AddComponent<ReadDataFormJson>();
            GameObject ui = TypingChild(go.transform, "gametyping", typeof(GameUIController));
            Set(go.GetComponent<GameController>(), "gametyping", ui);
            Engine.Wire(ui);
            var uiController = ui.GetComponent<GameUIController>();
            var typing = (GamePanelController)Field(typeof(GameUIController), "GamePanelController").GetValue(uiController);
            Set(uiController, "GamePanel", typing.gameObject);
            typing.gameObject.SetActive(false);
            TypingChild(uiController.ReadyPanel.transform, "btnPlay", typeof(Button)).GetComponent<Button>().onClick.AddListener(uiController.ReadyToChooseLevel);

            // The level choice: Level_manager locks the buttons past the level reached; a button plays its level.
            GameObject choose = uiController.ChoosingLevelPanel;
            int count = Newtonsoft.Json.Linq.JArray.Parse(Resources.Load<TextAsset>("JsonDataGame/levelconfig").text).Count;
            var buttons = new Button[count];
            for (int i = 0; i < count; i++)
            {
                int level = i + 1;
                buttons[i] = TypingChild(choose.transform, "level" + level, typeof(Button)).GetComponent<Button>();
                buttons[i].onClick.AddListener(() =>
                {
                    GameController.SetLevelGame(level);
                    choose.SetActive(false);
                    uiController.OnGamePlay();
                });
            }
            choose.AddComponent<Level_manager>().levelButtons = buttons;
            choose.SetActive(false);

            // The typing panel's prefabs: a balloon showing its word, an arrow with its animator.
            GameObject balloon = Engine.CreatePrefab("balloonPrefab", typeof(Image), typeof(Balloon));
            FillList(balloon.GetComponent<Balloon>(), "balloon", 2);
            FillList(balloon.GetComponent<Balloon>(), "breakBallon", 2);
            typing.balloonPrefab = balloon;
            typing.arrowPrefab = Engine.CreatePrefab("arrowPrefab", typeof(Animator), typeof(Arrow));

            // The result: the time sits in its box, the buttons carry their labels.
            GameObject result = TypingChild(ui.transform, "ResultLevelPanelController", typeof(ResultLevelPanelController));
            result.SetActive(false);
            Engine.Wire(result);
            Set(uiController, "ResultLevelPanel", result);
            string res = root + "gametyping/ResultLevelPanelController/";
            Under(res + "TimeRe", res + "TimeResult");
            foreach (string button in new[] { "LevelButton", "HomeButton" })
            {
                TypingChild(Player.Find(res + button).transform, "txt", typeof(Text));
            }
            Inactive(res + "TimeRe", res + "WinCha", res + "LoseCha");
        }

        // The tuning form opens and closes with the auto button.
        private static void FillTypingAuto(string path)
        {
            string root = path + "/";
            Under(root + "autoPopup", root + "btnOk", root + "ipfRandomStart", root + "ipfRandomEnd", root + "ipfPredicate", root + "ipfShotPercent");
        }
    }
}

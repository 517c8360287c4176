// Stand-in for the TypingGame scene file (not available here): the intro, typing and result panels hidden until the
// game shows them, the on-screen keyboard with its finger hints, and the player, balloon and arrow prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillTypingGame()
        {
            const string root = "TypingGame/";
            var game = Player.Find("TypingGame").GetComponent<TypingGame>();
            // The local levels and the keystrokes of each letter.
            new GameObject("ReadData").AddComponent<ReadData>();
            Under(root + "userInfo", root + "level", root + "frameAvatar", root + "frameLevel", root + "imgHead", root + "imgBody", root + "txtDisplayName");
            Under(root + "confirmPopup", root + "btnConfirmPopup", root + "btnClosePopup", root + "btnCancelPopup");
            Under(root + "objIntro", root + "btnReadyOff", root + "btnCancelOff");
            Under(root + "objReward", root + "txtReward");
            Under(root + "objKeyboard", root + "btnCollapseKeyBoard", root + "btnExpandKeyboard");
            Inactive(root + "btnStartCertificate", root + "userInfo", root + "gameTitle", root + "timer", root + "btnBack", root + "ipfContent",
                root + "btnShoot", root + "waitingPanel", root + "confirmPopup", root + "objIntro", root + "objKeyboard", root + "objReward",
                root + "btnReplay", root + "resultPanelOffline", root + "resultCertificate", root + "btnExpandKeyboard");

            // One frame and banner for every player level.
            var soAvatar = (SOAvatar)Field(typeof(TypingGame), "soAvatar").GetValue(game);
            Field(typeof(SOAvatar), "_avatars").SetValue(soAvatar, new List<InfoAvatar> { new InfoAvatar { LevelStart = 0, LevelEnd = int.MaxValue } });
            FillList(Player.Find(root + "playerPosition").GetComponent<TypingPlayerPositionControl>(), "playerTrans", 12);

            // Prefabs: the player with its outfit parts and a bow whose shot ends in the clip's event; a balloon.
            var player = (TypingPlayer)Field(typeof(TypingGame), "typingPlayerPrefab").GetValue(game);
            FillList(player, "shopPartChange", 4, typeof(SkinnedMeshRenderer));
            foreach (PartChange part in (List<PartChange>)Field(typeof(TypingPlayer), "shopPartChange").GetValue(player))
            {
                var looks = (List<MaterialOption>)Field(typeof(PartChange), "materialOptions").GetValue(part);
                while (looks.Count < 6)
                {
                    looks.Add(new MaterialOption { mesh = new Mesh(), materials = new List<Material>() });
                }
            }
            var skin = (PlayerSkin)Field(typeof(TypingPlayer), "curSkin").GetValue(player);
            if (!skin.GetComponent<Animator>())
            {
                // Unity's Animator has no such table of actions; it plays clips from its
                // controller, whose animation events call methods on the object. Here the SHOOT
                // entry stands in for that clip by sending Shoot to the skin's object.
                skin.gameObject.AddComponent<Animator>().Clips = new Dictionary<string, Action<Animator>>
                {
                    [nameof(AnimationName.SHOOT)] = a => a.SendMessage("Shoot", null),
                };
            }
            FillList((TypingBalloon)Field(typeof(TypingGame), "typingBalloonPrefab").GetValue(game), "sprAvatars", 3);

            // The offline result: the fail title sits in its own box, the continue label on its button, four stars.
            const string result = root + "resultPanelOffline/";
            TypingChild(Player.Find(result).transform, "title");
            Under(result + "title", result + "txtTittle");
            Under(result + "btnContinue", result + "txtBtnContinue");
            Under(result + "btnContinue", result + "timerResultOffline");
            FillList(Player.Find(result).GetComponent<TypingResultOffline>(), "listImgStar", 4);
            FillList(Player.Find(root + "resultCertificate").GetComponent<ResultCertificate>(), "iconRanks", 7);
            Inactive(result + "objCongratulations");
            GameObject input = Player.Find(root + "ipfContent");
            TypingKeyboard(root + "objKeyboard", input);
            input.AddComponent<NoCopyPaste>().mainInputField = input.GetComponent<TMPro.TMP_InputField>();
        }

        // The on-screen keyboard (its keys light up as they are pressed; collapse and expand buttons) and the finger
        // hints beside it (a finger per group of keys; show and hide buttons).
        private static void TypingKeyboard(string path, GameObject input)
        {
            Transform holder = Player.Find(path).transform;
            GameObject board = TypingChild(holder, "keyboard", typeof(Keyboard));
            var keycaps = new List<Keycap>();
            var fingers = new Dictionary<string, string>
            {
                ["leftLittle"] = "q a z", ["leftRing"] = "w s x", ["leftMiddle"] = "e d c", ["leftIndex"] = "r f v t g b",
                ["rightIndex"] = "y h n u j m", ["rightMiddle"] = "i k", ["rightRing"] = "o l", ["rightLittle"] = "p Return", ["thumbs"] = "Space",
            };
            GameObject hints = TypingChild(holder, "suggestionKeyboard", typeof(SuggestionKeyboard));
            GameObject content = TypingChild(hints.transform, "content");
            GameObject image = TypingChild(content.transform, "image");
            GameObject hands = TypingChild(content.transform, "hands", typeof(SuggestionHands));
            var list = new List<SuggestionFinger>();
            foreach (KeyValuePair<string, string> finger in fingers)
            {
                var caps = new List<Keycap>();
                foreach (string key in finger.Value.Split(' '))
                {
                    GameObject cap = TypingChild(board.transform, key);
                    Keycap keycap = cap.AddComponent<Keycap>();
                    Field(typeof(Keycap), "m_keyCapMain").SetValue(keycap, key);
                    Engine.Wire(cap);
                    Inactive(Player.Path(cap) + "/m_correctColor", Player.Path(cap) + "/m_wrongColor");
                    caps.Add(keycap);
                }
                keycaps.AddRange(caps);
                GameObject go = TypingChild(hands.transform, finger.Key, typeof(SuggestionFinger));
                Set(go.GetComponent<SuggestionFinger>(), "m_handsOnKeycaps", caps);
                Engine.Wire(go);
                Inactive(Player.Path(go) + "/m_suggestSymbol");
                list.Add(go.GetComponent<SuggestionFinger>());
            }
            Set(hands.GetComponent<SuggestionHands>(), "m_listFinger", list);
            Set(board.GetComponent<Keyboard>(), "m_listKeyCaps", keycaps);
            Set(board.GetComponent<Keyboard>(), "m_inputField", input.GetComponent<TMPro.TMP_InputField>());
            Engine.Wire(board);
            var suggestion = hints.GetComponent<SuggestionKeyboard>();
            Set(suggestion, "m_keyboard", board.GetComponent<Keyboard>());
            Set(suggestion, "m_hands", hands.GetComponent<SuggestionHands>());
            Set(suggestion, "m_content", content);
            Set(suggestion, "m_keyboardImage", image.transform);
            Set(suggestion, "m_keyboardContent", hands.transform);
            Engine.Wire(hints);
            image.transform.localScale = hands.transform.localScale = Vector3.one * 0.75f;
            Inactive(Player.Path(hints) + "/m_onButton");

            GameObject toggle = TypingChild(holder, "typingKeyBoard", typeof(TypingKeyBoard));
            Link(Player.Path(toggle), "btnCollapse", path + "/btnCollapseKeyBoard");
            Link(Player.Path(toggle), "btnExpand", path + "/btnExpandKeyboard");
            Set(toggle.GetComponent<TypingKeyBoard>(), "goKeyBoard", board);
        }

        private static GameObject TypingChild(Transform parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            return go;
        }
    }
}

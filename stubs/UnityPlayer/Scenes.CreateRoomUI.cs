// Stand-in for the older create-room panel's prefab (not available here): each panel holding its own fields, the second
// panel hidden, the password, player-count and reward fields hidden until their toggles show them, and the language
// lists naming the languages.
using System;
using System.Linq;
using TMPro;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillCreateRoomUI(string root)
        {
            foreach (string panel in new[] { "firstPanel", "secondPanel" })
            {
                Under(root + "/" + panel, new[] { "Input", "PassCheckbox", "PassInputField", "ViewerCheckbox", "MaxPlayersCheckbox", "MaxPlayersInputField",
                    "LanguageCheckbox", "LanguageSelectionBox" }.Select(part => root + "/" + panel + part).ToArray());
                Inactive(root + "/" + panel + "/" + panel + "PassInputField", root + "/" + panel + "/" + panel + "MaxPlayersInputField");
                var languages = Player.Find(root + "/" + panel + "/" + panel + "LanguageSelectionBox").GetComponent<TMP_Dropdown>();
                languages.options = Enum.GetNames(typeof(Brirovel.Room.LanguageType)).Select(name => new TMP_Dropdown.OptionData(name)).ToList();
                languages.interactable = false;
            }
            Inactive(root + "/secondPanel", root + "/playersReward", root + "/amountReward", root + "/playersRewardInput", root + "/amountRewardInput");
            Player.Find(root + "/requireItemSelectionBox").GetComponent<TMP_Dropdown>().interactable = false;
            Player.Find(root + "/rewardItemSelectionBox").GetComponent<TMP_Dropdown>().interactable = false;
        }
    }
}

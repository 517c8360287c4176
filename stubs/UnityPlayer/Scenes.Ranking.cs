// Stand-in for the Ranking scene file (not available here): a button per leaderboard category, the board popup's
// "All"/"Quick" buttons, the list's no-data text, and the rows' sprites and avatar texts.
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillRanking()
        {
            Type popupType = Engine.FindGameType("Ranking.PopupRanking");
            Component popup = Owner("PopupRanking", "btns");
            Type buttonType = popupType.GetNestedType("ButtonRanking", System.Reflection.BindingFlags.NonPublic);
            var buttons = (IList)Activator.CreateInstance(Field(popupType, "btns").FieldType);
            Type categoryType = Field(buttonType, "name").FieldType;
            foreach (string name in Enum.GetNames(categoryType))
            {
                var go = new GameObject("btn" + name);
                go.transform.SetParent(popup.transform, false);
                object button = Activator.CreateInstance(buttonType, true);
                Field(buttonType, "btnCatagory").SetValue(button, go.AddComponent<Button>());
                Field(buttonType, "name").SetValue(button, Enum.Parse(categoryType, name));
                buttons.Add(button);
            }
            Set(popup, "btns", buttons);

            Component board = Owner("PopupRanking/popupShowData", "btnAll");
            foreach (string field in new[] { "btnAll", "btnQuick" })
            {
                object button = Field(board.GetType(), field).GetValue(board);
                var btn = (Button)Field(button.GetType(), "btn").GetValue(button);
                btn.gameObject.name = field;
                ((GameObject)Field(button.GetType(), "objSelect").GetValue(button)).transform.SetParent(btn.transform, false);
            }

            Component list = Owner("RankingInScenePopup", "enhancedScrollView1");
            var noData = new GameObject("txtNoData");
            noData.transform.SetParent(Player.Find("RankingInScenePopup/noDataObj").transform, false);
            noData.AddComponent<TextMeshProUGUI>().text = "Chưa có dữ liệu";
            Inactive("RankingInScenePopup/noDataObj");
            object view = Field(list.GetType(), "enhancedScrollView1").GetValue(list);
            ((Component)Field(view.GetType(), "scroller").GetValue(view)).gameObject.name = "list";
            RankingRow((Component)Field(view.GetType(), "cellViewPrefab").GetValue(view));
            RankingRow((Component)Field(list.GetType(), "itemPlayer").GetValue(list));
        }

        // Top three ranks show an icon, four row backgrounds; the avatar shows name and level.
        private static void RankingRow(Component row)
        {
            Set(row, "sprIconRanks", Sprites("rankIcon", 3));
            Set(row, "sprBgRanks", Sprites("rankBg", 4));
            Component avatar = (Component)Field(row.GetType(), "avatar").GetValue(row);
            Set(avatar, "hasTxtName", true);
            Set(avatar, "hasTxtLevel", true);
            Set(avatar, "levelFormat", "Lv.{0}");
        }
    }
}

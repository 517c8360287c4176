extern alias server;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityPlayer;
using Xunit;
using BodyPosition = server::Brirovel.Common.Enum.BodyPositionEnum;

namespace Game.Tests
{
    public class InventoryTests : ItemScreenTest
    {
        private void OpenInventory(string userName = "nam")
        {
            EnterWorld(userName);
            Player.Click("UIGlobal/btnInventory");
            WaitFor(() => Rows("UIInventory").Count > 0, 10, "the inventory's items");
        }

        private List<string> OlderRows()
        {
            return Regex.Matches(Screen, @"\[button\] (InventoryHandle/\S+/InventoryItemSample\(Clone\)(#\d+)?) ").Select(m => m.Groups[1].Value).ToList();
        }

        // The head another player is seen wearing: on the avatar once it is spawned, else in the outfit kept for it.
        private static string SeenHead(string playerName)
        {
            WorldPlayer avatar = UnityEngine.Object.FindObjectsOfType<WorldPlayer>().FirstOrDefault(w => w.PlayerName == playerName);
            if (avatar != null)
            {
                return Worn(avatar.gameObject);
            }
            return SkinManager.Instance.DicSkinPlayer.TryGetValue(playerName, out var outfit) ? outfit.GetValueOrDefault(BodyPositionEnum.HEAD) : null;
        }

        // Owned items by category and type, each once, tickets under "other".
        [Fact]
        public void ListsOwnedItemsByCategoryAndTypeTicketsIncluded()
        {
            OpenInventory();
            // The older screen in the scene asks for the inventory too; the lists hold each item once all the same.
            Player.Wait(0.5f);
            Player.Click("UIInventory/objCategory/catAll");
            Assert.Equal(new[] { "Mũ lưỡi trai", "Áo phông trắng", "Quần jean", "Giày vải", "Mũ hiệp sĩ", "Áo choàng hoàng gia" }, Rows("UIInventory"));
            Player.Click("UIInventory/objCategory/catUpperBody");
            Assert.Equal(new[] { "Áo phông trắng", "Áo choàng hoàng gia" }, Rows("UIInventory"));
            Player.Click("UIInventory/tabOther");
            Assert.Equal(new[] { "Vé đồng" }, Rows("UIInventory"));
            Assert.True(Shows("objAmount/txtAmountTicket \"2\""), Screen);
            Player.Click("UIInventory/tabCharacter");
            Assert.Empty(Rows("UIInventory"));
        }

        // Selecting tries the item on and shows its details and stats; selecting it again restores the part.
        // A ticket shows its details only.
        [Fact]
        public void SelectingTriesTheItemOnAndSelectingAgainRestoresThePart()
        {
            OpenInventory();
            ClickRow("UIInventory", "Mũ hiệp sĩ");
            Assert.True(Shows("inventoryItemInfo/txtName \"Mũ hiệp sĩ\"") && Shows("inventoryItemInfo/txtDateRecived \""), Screen);
            Assert.True(Shows("[button] UIInventory/objInfoItem/inventoryItemInfo/btnEquip"), Screen);
            Assert.Equal("head_05", Worn("UIInventory"));
            // head_05 (lucky 2, strength 2, intelligence 1) in place of head_01 (1, 0, 1): totals 4/0/4 become 5/2/4.
            Assert.True(Shows("statsItems/lucky \"5\"") && Shows("statsItems/strength \"2\"") && Shows("statsItems/luckyCompare \"1\""), Screen);

            ClickRow("UIInventory", "Mũ hiệp sĩ");
            Assert.False(Active("UIInventory/objInfoItem"));
            Assert.Equal("head_01", Worn("UIInventory"));
            Assert.True(Shows("statsItems/lucky \"4\"") && !Shows("statsItems/luckyCompare"), Screen);

            Player.Click("UIInventory/tabOther");
            ClickRow("UIInventory", "Vé đồng");
            Assert.True(Shows("inventoryItemInfo/objAmount/txtAmount \"2\""), Screen);
            Assert.False(Active("inventoryItemInfo/btnEquip"));
            Assert.Equal("head_01", Worn("UIInventory"));
        }

        // The equipped item is saved when the inventory closes; another player on the map sees the new
        // outfit, and the next login shows it equipped.
        [Fact]
        public void EquipmentIsSavedOnCloseSeenByOthersAndAtNextLogin()
        {
            EnterWorld();
            Server.User("binh").Items["head_05"] = 1;
            using (var binh = new SecondPlayer())
            {
                binh.EnterWorld("binh");
                WaitFor(() => SeenHead("Binh") == "head_02", 10, "Binh's outfit");
                binh.Run("click UIGlobal/btnInventory");
                binh.WaitForText("txtName \"Mũ hiệp sĩ\"");
                binh.Run("click " + RowPath(binh.Screen(), "UIInventory", "Mũ hiệp sĩ"));
                binh.Run("click inventoryItemInfo/btnEquip");
                Assert.Contains("[button-disabled] UIInventory/objInfoItem/inventoryItemInfo/btnEquip", binh.Screen());
                Assert.Equal("head_02", Server.User("binh").Equipment[BodyPosition.HEAD]);

                binh.Run("click UIInventory/btnCancel");
                WaitFor(() => Server.User("binh").Equipment[BodyPosition.HEAD] == "head_05", 5, "the saved equipment");
                WaitFor(() => SeenHead("Binh") == "head_05", 5, "Binh's new outfit");
            }
            using (var binh = new SecondPlayer())
            {
                binh.EnterWorld("binh");
                binh.Run("click UIGlobal/btnInventory");
                binh.WaitForText("txtName \"Mũ hiệp sĩ\"");
                binh.Run("click " + RowPath(binh.Screen(), "UIInventory", "Mũ hiệp sĩ"));
                Assert.Contains("[button-disabled] UIInventory/objInfoItem/inventoryItemInfo/btnEquip", binh.Screen());
            }
        }

        // Reset puts the preview back to the outfit worn now, an item equipped in this visit included.
        [Fact]
        public void ResetReturnsThePreviewToTheCurrentOutfit()
        {
            OpenInventory();
            ClickRow("UIInventory", "Mũ hiệp sĩ");
            Player.Click("inventoryItemInfo/btnEquip");
            ClickRow("UIInventory", "Áo choàng hoàng gia");
            Assert.Equal("upper_06", Worn("UIInventory", BodyPositionEnum.UPPER_BODY));
            Player.Click("UIInventory/btnReset");
            Assert.Equal("head_05", Worn("UIInventory"));
            Assert.Equal("upper_01", Worn("UIInventory", BodyPositionEnum.UPPER_BODY));
            Assert.False(Active("UIInventory/objInfoItem"));
            Assert.True(Shows("statsItems/lucky \"5\"") && !Shows("statsItems/luckyCompare"), Screen);
        }

        // The older screen lists the owned items (all, other, fashion), blank cells filling the thirty places, and
        // shows the chosen one's info and image.
        [Fact]
        public void OlderScreenListsOwnedItemsAndShowsTheirInfo()
        {
            OpenInventory();
            WaitFor(() => OlderRows().Count == 8, 5, "the owned items");
            Player.Click("InventoryHandle/otherBtn");
            WaitFor(() => OlderRows().Count == 1, 5, "the tickets");
            Assert.Equal(30, Player.Find("inventory1").transform.childCount);
            Player.Click(OlderRows()[0]);
            Assert.True(Shows("itemInfor/txtItemName \"Vé đồng\"") && Shows("txtItemSelectNumber \"Số lượng : <color=white>2</color>\""), Screen);
            Assert.True(Shows("itemInfor/txtDescription \"Vé vào phòng thi đấu\""), Screen);
            Assert.Equal("item101", Player.Find("InventoryHandle/itemSelectIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Player.Click("InventoryHandle/fashionBtn");
            WaitFor(() => OlderRows().Count == 0, 5, "an empty fashion list");
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    // What the shop and inventory screens share: the item list, its rows by name, the try-on model.
    public abstract class ItemScreenTest : GameTest
    {
        // The names in the item list of a screen (UIShop or UIInventory), in order.
        protected List<string> Rows(string root) => RowPaths(Screen, root).Select(r => r.Name).ToList();

        // Clicks the row that shows the name.
        protected void ClickRow(string root, string name)
        {
            Player.Click(RowPath(Screen, root, name));
        }

        protected static string RowPath(string screen, string root, string name)
        {
            var row = RowPaths(screen, root).FirstOrDefault(r => r.Name == name);
            Assert.True(row.Path != null, name + " is not listed\n" + screen);
            return row.Path;
        }

        private static IEnumerable<(string Path, string Name)> RowPaths(string screen, string root)
        {
            return Regex.Matches(screen, @"\[text\] (" + root + @"/objItemPanel/content/[^/]+)/txtName ""(.*)""")
                .Select(m => (m.Groups[1].Value, m.Groups[2].Value));
        }

        // The item a model (the screen's try-on model or an avatar) wears on a body part.
        protected static string Worn(GameObject model, BodyPositionEnum part = BodyPositionEnum.HEAD)
        {
            return model.GetComponentsInChildren<PartChange>().First(p => p.BodypositionCurrent == part).ItemIdCurrent;
        }

        protected string Worn(string root, BodyPositionEnum part = BodyPositionEnum.HEAD) => Worn(Player.Find(root + "/character"), part);

        protected bool Active(string path) => Player.Find(path).activeInHierarchy;
    }

    public class ShopTests : ItemScreenTest
    {
        private void OpenShop(string userName = "nam")
        {
            EnterWorld(userName);
            Player.Click("UIGlobal/btnShop");
            WaitFor(() => IsLoaded("Shop") && Rows("UIShop").Count > 0, 10, "the shop's items");
        }

        // Only items not yet owned, by category and type; a category all bought says so.
        [Fact]
        public void ListsOnlyItemsNotYetOwnedByCategoryAndType()
        {
            foreach (string head in new[] { "head_02", "head_03", "head_04", "head_06" })
            {
                Server.User("nam").Items[head] = 1;
            }
            OpenShop();
            List<string> all = Rows("UIShop");
            Assert.Contains("Áo sơ mi xanh", all);
            Assert.DoesNotContain("Áo phông trắng", all);
            Assert.DoesNotContain(all, n => n.StartsWith("Mũ"));

            Player.Click("UIShop/objCategory/catFoot");
            Assert.Equal(new[] { "Giày thể thao", "Giày sandal", "Giày ủng", "Giày chiến binh", "Giày pha lê" }, Rows("UIShop"));

            Player.Click("UIShop/objCategory/catHead");
            Assert.Empty(Rows("UIShop"));
            Assert.True(Shows("UIShop/objStatus/txtStatus \"Bạn đã mua hết vật phẩm trong cửa hàng\""), Screen);

            Player.Click("UIShop/tabBalloon");
            Assert.True(Shows("txtStatus \"Vật phẩm tạm thời chưa mở bán bạn quay lại sau nhé!\""), Screen);
            Player.Click("UIShop/tabClothes");
            Assert.Contains("Áo sơ mi xanh", Rows("UIShop"));

            Player.Click("UIShop/btnCancel");
            WaitFor(() => !IsLoaded("Shop") && Active("UIGlobal/currency"), 5, "the shop closed");
        }

        // Trying an item on shows its details and the outfit's stats against the worn one.
        [Fact]
        public void TryingOnShowsDetailsAndStatComparison()
        {
            OpenShop();
            ClickRow("UIShop", "Mũ vương miện");
            Assert.True(Shows("shopItemInfo/txtName \"Mũ vương miện\"") && Shows("shopItemInfo/txtGold \"800\""), Screen);
            Assert.Equal("head_06", Worn("UIShop"));
            // head_06 (lucky 3, strength 2, intelligence 2) in place of head_01 (1, 0, 1): totals 4/0/4 become 6/2/5.
            string stats = string.Join(",", new[] { "lucky", "strength", "intelligence", "luckyCompare", "strengthCompare", "intelligenceCompare" }
                .Select(s => Player.Find("UIShop/statsItems/" + s).GetComponent<TMPro.TMP_Text>().text));
            Assert.Equal("6,2,5,2,2,1", stats);
            Assert.True(Shows("shopItemInfo/statsItem/luckyCompare \"2\""), Screen);
        }

        // A purchase takes the gold on the server and on screen and puts the item in the inventory.
        [Fact]
        public void BuyingTakesGoldAndPutsTheItemInTheInventory()
        {
            OpenShop();
            ClickRow("UIShop", "Mũ len");
            Player.Click("shopItemInfo/btnBuy");
            Assert.True(Shows("shopPopup/txtContent \"Bạn có muốn mua vật phẩm này không?\""), Screen);
            Player.Key("Return");
            WaitForText("shopPopup/txtContent \"Bạn đã mua thành công!\"");
            Assert.Equal(2950, Server.User("nam").Gold);
            Assert.True(Server.User("nam").Items.ContainsKey("head_02"));
            Assert.True(Shows("UIShop/txtGold \"2.950\""), Screen);
            Assert.DoesNotContain("Mũ len", Rows("UIShop"));

            Player.Click("shopPopup/btnClose");
            Player.Click("UIShop/btnCancel");
            WaitForText("currency/txtGold \"2,950\"");
            Player.Click("UIGlobal/btnInventory");
            WaitFor(() => Rows("UIInventory").Contains("Mũ len"), 10, "the bought item in the inventory");
        }

        // With too little gold the popup says so, offers no purchase and nothing is bought.
        [Fact]
        public void TooLittleGoldSaysSoAndBuysNothing()
        {
            OpenShop("hoa");
            ClickRow("UIShop", "Mũ vương miện");
            Player.Click("shopItemInfo/btnBuy");
            Assert.True(Shows("shopPopup/txtContent \"Bạn không đủ vàng để mua\""), Screen);
            Assert.False(Active("shopPopup/btnBuy"));
            Player.Key("Return");
            Player.Wait(0.3f);
            Assert.False(Active("UIShop/shopPopup"));
            Assert.Equal(500, Server.User("hoa").Gold);
            Assert.False(Server.User("hoa").Items.ContainsKey("head_06"));
            Assert.True(Shows("UIShop/txtGold \"500\""), Screen);
        }

        // Reset takes the tried-on items off the model and the stats back to the worn outfit.
        [Fact]
        public void ResetTakesOffTheTryOn()
        {
            OpenShop();
            ClickRow("UIShop", "Mũ vương miện");
            ClickRow("UIShop", "Giày pha lê");
            Assert.Equal("foot_06", Worn("UIShop", BodyPositionEnum.FOOT));
            Player.Click("UIShop/btnReset");
            Assert.Equal("head_01", Worn("UIShop"));
            Assert.Equal("foot_01", Worn("UIShop", BodyPositionEnum.FOOT));
            Assert.False(Active("UIShop/objInfoItem"));
            Assert.True(Shows("UIShop/statsItems/lucky \"4\"") && !Shows("UIShop/statsItems/luckyCompare"), Screen);
        }
    }
}

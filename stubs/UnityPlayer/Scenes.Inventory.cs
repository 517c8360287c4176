// Stand-in for the Inventory scene file (not available here): the inventory screen (type tabs and category tabs over
// one item list with blank cells, the info panel, the try-on model with its total stats) and the older inventory
// screen.
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillInventory()
        {
            ListImage art = ItemArt();
            Under("UIInventory/objInfoItem", "UIInventory/inventoryItemInfo");
            Under("UIInventory/objStatus", "UIInventory/txtStatus");
            Inactive("UIInventory/inventoryPopup");
            IList parts = TryOnModel("UIInventory", art);
            Component row = ItemPrefab("InventoryItem", "InventoryItem", art);
            Nest(row, "objStats", "txtStatsLucky", "txtStatsStrength", "txtStatsIntelligence", "txtStatsReliability");
            Nest(row, "objAmount", "txtAmountTicket");
            GameObject blank = Engine.CreatePrefab("InventoryItemBlank", typeof(Image));
            Tabs("UIInventory", category =>
            {
                Set(category, "inventoryItem", row);
                Set(category, "inventoryItemBlank", blank);
                Set(category, "partChanges", parts);
            });

            Component info = Owner("UIInventory/inventoryItemInfo", "sourceReceives");
            ItemInfoPanel(info, art);
            Nest(info, "objDesscription", "txtDescription");
            Nest(info, "objFunctionDes", "txtFunctionDes");
            Nest(info, "objSetClothes", "txtSetClothes");
            Nest(info, "objAmount", "txtAmount");
            Nest(info, "objStats", "statsItem");
            Under("UIInventory/inventoryItemInfo/objSourceReceive", "UIInventory/inventoryItemInfo/sourceShop", "UIInventory/inventoryItemInfo/sourceQuest");
        }

        // The older inventory screen: a full list and a side list, each in a scroll view, the info of the chosen
        // item, a cell prefab (a button) per item, an empty cell prefab, a frame per tier and a blank image per item
        // index (the seeded tickets have 101 and 102).
        private static void FillInventory_Legacy()
        {
            Component handle = Owner("InventoryHandle", "ItemInventorySample");
            System.Type cell = Engine.FindGameType("Inventory.InventoryItem");
            Set(handle, "ItemInventorySample", Engine.CreatePrefab("InventoryItemSample", cell, typeof(Button)).GetComponent(cell));
            Set(handle, "EmptyCell", Engine.CreatePrefab("EmptyCell", typeof(Image)));
            Set(handle, "FrameRs", new List<Sprite>(Sprites("frame", Tiers.Length)));
            Set(handle, "itemImageRs", new List<Sprite>(Sprites("item", 103)));
            foreach (string list in new[] { "1", "2" })
            {
                Holder("InventoryHandle", "scroll" + list);
                Holder("InventoryHandle/scroll" + list, "viewport" + list);
                Under("InventoryHandle/scroll" + list + "/viewport" + list, "InventoryHandle/inventory" + list);
            }
            Under("InventoryHandle/itemInfor", "InventoryHandle/itemSelectIcon", "InventoryHandle/SelectFrame", "InventoryHandle/txtItemSelectNumber",
                "InventoryHandle/txtDescription", "InventoryHandle/txtItemName");
        }
    }
}

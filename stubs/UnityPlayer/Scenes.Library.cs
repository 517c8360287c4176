// Stand-in for the Library scene file (not available here): the category bar with its "all" button, the book tile
// and category prefabs, the buttons whose clicks the scene file wires to public methods, the popups' canvases and
// cover parts, and the reader's page and zoom buttons.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillLibrary()
        {
            Component library = Owner("LibraryControl", "bookExample");
            Set(library, "bookNumberInPage", 4);
            Set(library, "bookExample", BookTile());
            Type categoryType = Engine.FindGameType("Library.BookCategory");
            Set(library, "categoryExample", Engine.CreatePrefab("category", typeof(Button), categoryType));

            // The "all" button is a category without an id, woken before the library asks it for the first page.
            GameObject all = Player.Find("BookCategory");
            all.name = "btnAllCategory";
            all.AddComponent<Button>();
            ((TMP_Text)Field(categoryType, "categoryName").GetValue(all.GetComponent(categoryType))).text = "Tất cả";
            Under("LibraryControl/categoryList", "btnAllCategory");
            Link("LibraryControl", "AllCateBnt", "LibraryControl/categoryList/btnAllCategory");

            ((TMP_Text)LibraryPart("LibraryControl/emptyBook", "txtEmpty", typeof(TextMeshProUGUI))).text = "Không có sách";
            foreach (string method in new[] { "PreClick", "NextClick", "SearchClick", "CancelSearchClick", "MyBookClick", "BackFromMyBook" })
            {
                LibraryClick(LibraryPart("LibraryControl", "btn" + method.Replace("Click", ""), typeof(Button)), library, method);
            }
            LibraryPart("LibraryControl", "closeLibrary", Engine.FindGameType("Library.CloseLibrary"));
            Set(library, "_buyBookConfirm", LibraryPart("LibraryControl", "buyBookConfirm", Engine.FindGameType("BuyBookConfirm"), Engine.FindGameType("Library.LoadBookInfor"), typeof(Canvas)));
            Set(library, "_canNotBuyBookPopup", LibraryPart("LibraryControl", "canNotBuyBook", Engine.FindGameType("CanNotBuyBook"), Engine.FindGameType("Library.LoadBookInfor"), typeof(Canvas)));

            Component reader = Owner("ReadBookUI", "preBtn");
            reader.gameObject.AddComponent<Canvas>();
            LibraryClick((Component)Field(reader.GetType(), "preBtn").GetValue(reader), reader, "OpenPrePage");
            LibraryClick((Component)Field(reader.GetType(), "nextBtn").GetValue(reader), reader, "OpenNextPage");
            LibraryClick(LibraryPart("ReadBookUI", "btnFirstPage", typeof(Button)), reader, "OpenFirstPage");
            LibraryClick(LibraryPart("ReadBookUI", "btnLastPage", typeof(Button)), reader, "OpenLastPage");
            LibraryPart("ReadBookUI", "zoom", Engine.FindGameType("Zoom"));
        }

        // A book tile: borrowing shows its price and buy button, a borrowed book its read buttons.
        private static GameObject BookTile()
        {
            Type type = Engine.FindGameType("Library.Book");
            GameObject tile = Engine.CreatePrefab("book", type);
            Component book = tile.GetComponent(type);
            GameObject Child(string field) => ((Component)Field(type, field).GetValue(book)).gameObject;
            Set(book, "lockElements", new List<GameObject> { Child("BuyBnt"), Child("cost") });
            Set(book, "unLockElements", new List<GameObject> { Child("ReadBnt"), Child("ReadBnt2") });
            Child("ReadBnt").SetActive(false);
            Child("ReadBnt2").SetActive(false);
            return tile;
        }

        // A new wired child object carrying the components; returns the first.
        private static Component LibraryPart(string parentPath, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(Player.Find(parentPath).transform, false);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            Engine.Wire(go);
            return go.GetComponent(components[0]);
        }

        // A click the scene file wires to a public method.
        private static void LibraryClick(Component button, Component target, string method)
        {
            ((Button)button).onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
        }
    }
}

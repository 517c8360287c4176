/*
 * Drives the Library scene through the on-screen player against a server whose state the tests
 * share, and checks browsing, search, owned books, borrowing and reading. Change and Read hold
 * Server.State.Sync around each access to the fixed user, so the tests touch that state only under
 * its lock. Change is used before OpenLibrary so the client sees the seeded gold or owned books
 * when it loads them. Every test starts with OpenLibrary, which ends on page 1 of all books, and
 * most checks then go through Titles and WaitForBooks, which compare the shown tiles and page
 * counter together.
 */
extern alias server;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Library;
using TMPro;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using ServerUser = server::GameServer.User;

namespace Game.Tests
{
    // The library of books: the Library scene opened from the library NPC, against the server stand-in.
    public class LibraryTests : GameTest
    {
        /// <summary>
        /// Pipe-joined in the same form Titles returns; all books fill this page with four tiles
        /// and page 2 with three, so the counter reads "1/2".
        /// </summary>
        private const string FirstPage = "Dế Mèn phiêu lưu|Cây tre trăm đốt|Sọ Dừa|Vũ trụ quanh em";

        /// <summary>
        /// Runs the change under the lock; writing the user's Books or Gold here is how a test
        /// seeds ownership, a saved page or a balance.
        /// </summary>
        private void Change(Action<ServerUser> change)
        {
            lock (Server.State.Sync)
            {
                change(Server.User("nam"));
            }
        }

        /// <summary>
        /// Reads under the same lock; passed inside WaitFor or a polling loop, it re-reads the
        /// server value on each try.
        /// </summary>
        private T Read<T>(Func<ServerUser, T> read)
        {
            lock (Server.State.Sync)
            {
                return read(Server.User("nam"));
            }
        }

        /// <summary>
        /// A static lookup, so static helpers such as Titles can resolve paths.
        /// </summary>
        private static GameObject Find(string path) => UnityPlayer.Player.Find(path);

        // The titles of the book tiles shown, in order.
        private static string Titles()
        {
            Transform list = Find("LibraryControl/bookList").transform;
            // Children are read in sibling order; a tile without bookData adds an empty entry.
            // With no tiles the result is "", which the empty-category waits compare against.
            return string.Join("|", Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<Book>().bookData?.title));
        }

        private void WaitForBooks(string titles, string page)
        {
            // Titles and the page counter must match in the same poll, so a list from a previous
            // page cannot pass with the new counter.
            WaitFor(() => Titles() == titles && Shows("LibraryControl/pageText = \"" + page + "\""), 10, titles + " " + page);
        }

        private void OpenLibrary()
        {
            EnterWorld();
            // The avatar must exist before the test enters the NPC.
            WaitFor(() => Config.Instance.MyPlayer != null, 10, "own avatar");
            Player.Enter("NPCSpawn/objLibrary");
            // The dialog text appearing shows the prompt is open before its yes button is clicked.
            WaitForText("RoomUI/dialog/txtDetail");
            Player.Click("RoomUI/dialog/btnYes");
            WaitFor(() => IsLoaded("Library"), 10, "Library");
            WaitForBooks(FirstPage, "1/2");
        }

        private void OpenCategory(string name)
        {
            Transform bar = Find("LibraryControl/categoryList").transform;
            GameObject button = Enumerable.Range(0, bar.childCount).Select(i => bar.GetChild(i).gameObject)
                .First(go => go.GetComponentInChildren<TMP_Text>().text == name);
            // The button is clicked by the path computed from the matched object; First throws if
            // no label matches the name.
            Player.Click(UnityPlayer.Player.Path(button));
        }

        private void WaitForSpread(int left)
        {
            // A spread is a left page and the page after it, e.g. left 5 waits for "5" and "6".
            WaitFor(() => Shows("ReadBookUI/leftpageInput = \"" + left + "\"") && Shows("ReadBookUI/rightPageInput = \"" + (left + 1) + "\""), 5, "pages " + left + "-" + (left + 1));
        }

        // The server's categories after "all", and the first page of all books; the close button leaves.
        [Fact]
        public void OpensTheLibraryWithItsCategoriesAndFirstPage()
        {
            OpenLibrary();
            Transform bar = Find("LibraryControl/categoryList").transform;
            // Five buttons: "all" first, then the server's four categories.
            WaitFor(() => bar.childCount == 5, 5, "categories");
            Assert.Equal(new[] { "Tất cả", "Truyện", "Khoa học", "Lịch sử", "Thơ" },
                Enumerable.Range(0, bar.childCount).Select(i => bar.GetChild(i).GetComponentInChildren<TMP_Text>().text));
            Assert.Contains("book(Clone)#1/cost \"50\"", Screen);
            // The empty-state object stays hidden while books are listed.
            Assert.False(Find("LibraryControl/emptyBook").activeSelf);

            Player.Click("closeLibrary/closeBtn");
            WaitFor(() => !IsLoaded("Library"), 5, "Library closed");
        }

        // Pages stop at the first and the last; a category lists its own books; an empty one shows its state.
        [Fact]
        public void BrowsesByCategoryAndPage()
        {
            OpenLibrary();
            Player.Click("btnPre");
            // The pause gives a wrong page turn time to show before the unchanged first page is
            // checked.
            Player.Wait(0.3f);
            WaitForBooks(FirstPage, "1/2");
            Player.Click("btnNext");
            WaitForBooks("Cơ thể người|Thánh Gióng|Hai Bà Trưng", "2/2");
            Player.Click("btnNext");
            // Same check at the last page: next there must leave page 2 of 2 unchanged.
            Player.Wait(0.3f);
            WaitForBooks("Cơ thể người|Thánh Gióng|Hai Bà Trưng", "2/2");

            OpenCategory("Khoa học");
            WaitForBooks("Vũ trụ quanh em|Cơ thể người", "1/1");
            OpenCategory("Thơ");
            WaitFor(() => Titles() == "" && Shows("emptyBook/txtEmpty \"Không có sách\""), 5, "empty category");
            OpenCategory("Tất cả");
            WaitForBooks(FirstPage, "1/2");
            // Returning from the empty category hides the empty state again.
            Assert.False(Find("LibraryControl/emptyBook").activeSelf);
        }

        // A title search over all books or within the chosen category; cancelling lists the category again.
        [Fact]
        public void SearchesBooksByTitle()
        {
            OpenLibrary();
            Player.Type("searchContents", "tre");
            Player.Click("btnSearch");
            WaitForBooks("Cây tre trăm đốt", "1/1");
            OpenCategory("Khoa học");
            // The search stays in force across the category change, so only titles matching the
            // text within this category would show.
            WaitFor(() => Titles() == "" && Shows("emptyBook/txtEmpty"), 5, "no match in the category");

            Player.Click("btnCancelSearch");
            WaitForBooks("Vũ trụ quanh em|Cơ thể người", "1/1");
            // Cancelling also clears the search field.
            Assert.Contains("LibraryControl/searchContents = \"\"", Screen);
        }

        // My books are those the server says I own, ready to read; back returns to the category I was in.
        [Fact]
        public void ShowsMyBooks()
        {
            // The value stored per book id is its last page read, as the reading test shows.
            Change(u => u.Books["book-4"] = 1);
            OpenLibrary();
            OpenCategory("Lịch sử");
            WaitForBooks("Thánh Gióng|Hai Bà Trưng", "1/1");
            Player.Click("btnMyBook");
            WaitForBooks("Vũ trụ quanh em", "1/1");
            // Owned tiles offer Read instead of Buy.
            Assert.Contains("book(Clone)/ReadBnt", Screen);
            Assert.DoesNotContain("book(Clone)/BuyBnt", Screen);

            Player.Click("btnBackFromMyBook");
            WaitForBooks("Thánh Gióng|Hai Bà Trưng", "1/1");
        }

        // Borrowing asks first, then pays the price and unlocks the book; a book dearer than my gold is refused
        // without asking the server.
        [Fact]
        public void BorrowsABookWithGold()
        {
            OpenLibrary();
            // Tile #1 holds the second title of FirstPage, as the confirm's book name shows.
            Player.Click("book(Clone)#1/BuyBnt");
            WaitForText("buyBookConfirm/contents \"Để sở hữu và đọc quyển sách này, cháu cần trả 50 vàng, cháu đồng ý chứ?\"");
            Assert.Contains("buyBookConfirm/introBookName \"Cây tre trăm đốt\"", Screen);
            Player.Click("buyBookConfirm/acceptBtn");
            WaitFor(() => Shows("book(Clone)#1/ReadBnt"), 5, "book unlocked");
            Assert.False(Find("LibraryControl/buyBookConfirm").activeSelf);
            // 2950 is what the 50 price leaves; the server also records the book as owned.
            Assert.Equal(2950, Read(u => u.Gold));
            Assert.True(Read(u => u.Books.ContainsKey("book-2")));
            // The gold label shows the balance with a thousands separator.
            WaitForText("txtGold \"2,950\"");

            // With 9000 gold the second-page book is still refused, so its price is above 9000.
            Change(u => u.Gold = 9000);
            Player.Click("btnNext");
            WaitForBooks("Cơ thể người|Thánh Gióng|Hai Bà Trưng", "2/2");
            Player.Click("book(Clone)#2/BuyBnt");
            WaitForText("canNotBuyBook/contents \"Cháu không đủ vàng để mượn sách!\"");
            Assert.False(Find("LibraryControl/buyBookConfirm").activeSelf);
            // The pause gives any purchase request time to reach the server before checking that
            // neither ownership nor gold changed.
            Player.Wait(0.3f);
            Assert.False(Read(u => u.Books.ContainsKey("book-7")));
            Assert.Equal(9000, Read(u => u.Gold));
            Player.Click("canNotBuyBook/cancelBtn");
            Assert.False(Find("LibraryControl/canNotBuyBook").activeSelf);
        }

        // A book opens at the last page read; pages turn, jump and stay within the book; zoom stays within its
        // bounds; the page reached is saved on leaving the book and on quitting, and reopening resumes there.
        [Fact]
        public void ReadsABookAndResumesWhereItWasLeft()
        {
            // Saved page 5 makes the book open on the 5-6 spread.
            Change(u => u.Books["book-2"] = 5);
            OpenLibrary();
            Player.Click("book(Clone)#1/ReadBnt");
            WaitForSpread(5);
            Assert.Contains("ReadBookUI/bookName \"Cây tre trăm đốt\"", Screen);
            Player.Click("ReadBookUI/nextBtn");
            // Next turns a whole spread: 5 becomes 7.
            WaitForSpread(7);
            Player.Click("ReadBookUI/preBtn");
            WaitForSpread(5);
            Player.Click("btnFirstPage");
            WaitForSpread(1);
            // On the first spread the previous button is hidden.
            Assert.False(Find("ReadBookUI/preBtn").activeSelf);
            Player.Click("btnLastPage");
            WaitForSpread(9);
            // The last spread begins at 9 and hides the next button.
            Assert.False(Find("ReadBookUI/nextBtn").activeSelf);
            Player.Type("leftpageInput", "40");
            Player.Key("Return");
            // Page 40 is out of range and leaves the spread at the last one.
            WaitForSpread(9);
            Player.Type("leftpageInput", "4");
            Player.Key("Return");
            // A typed page becomes the left page even when even: 4 gives 4-5.
            WaitForSpread(4);

            for (int i = 0; i < 12; i++)
            {
                Player.Click("zoomInBtn");
            }
            // Twelve zoom-ins reach the 200 % cap.
            Assert.Contains("zoom/scaleMonitor = \"200 %\"", Screen);
            for (int i = 0; i < 15; i++)
            {
                Player.Click("zoomOutBtn");
            }
            Assert.Contains("zoom/scaleMonitor = \"80 %\"", Screen);
            // Fifteen zoom-outs reach the 80 % floor, and the content scale follows as 0.8.
            Assert.Equal(0.8f, Find("zoom/bookContents").transform.localScale.x, 3);

            Player.Click("ReadBookUI/backBtn");
            // Leaving the book saves its left page, 4.
            WaitFor(() => Read(u => u.Books["book-2"]) == 4, 5, "page saved");
            Player.Click("closeLibrary/closeBtn");
            WaitFor(() => !IsLoaded("Library"), 5, "Library closed");
            // Back in the world the NPC dialog is up again, so yes reopens the library.
            Player.Click("RoomUI/dialog/btnYes");
            WaitFor(() => IsLoaded("Library"), 10, "Library");
            WaitForBooks(FirstPage, "1/2");
            Player.Click("book(Clone)#1/ReadBnt");
            WaitForSpread(4);

            Player.Click("ReadBookUI/nextBtn");
            WaitForSpread(6);
            // After Quit no frames run, so the server is polled with a Stopwatch and sleeps
            // instead of WaitFor, for up to five seconds, until the page saved on quitting is 6.
            Engine.Quit();
            var clock = Stopwatch.StartNew();
            while (Read(u => u.Books["book-2"]) != 6 && clock.Elapsed.TotalSeconds < 5)
            {
                Thread.Sleep(50);
            }
            Assert.Equal(6, Read(u => u.Books["book-2"]));
        }
    }
}

/*
 * Central controller of the library screen, reached through a static Instance set in Awake, which
 * also requests the category list. It keeps the current category, page, page count and search
 * text, moves between pages and categories by calling API.GetAndUpdateListBook, and spawns book
 * and category objects from templates. Popups are layered by raising a canvas sortingOrder each
 * time one opens. On enable it hides the loading screen, clears the search, clicks the
 * all-categories button, shows only the currency bar and hides the three popups. On disable it
 * restores the full global UI.
 */
using DraneTia.APIDataType;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Library
{
    public class LibraryControl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so a later LibraryControl would replace it.
        /// </summary>
        public static LibraryControl Instance;
        public delegate void Handle(UnityWebRequest webDataResult);
        public string searchText => searchContents.text;
        public int BookNumberInPage => bookNumberInPage;

        public string CurrentCategoryId
        {
            get => curCategoryId;
            set => curCategoryId = value;
        }
        public int CurrentPage { get => curPage; set => curPage = value; }
        public int MaxPage { get => maxPage; set => maxPage = value; }

        public BuyBookConfirm ConfirmBuyBook => _buyBookConfirm;
        public CanNotBuyBook CanNotBuyBookPopup => _canNotBuyBookPopup;
        public ReadBookUI ReadBookUIPopup => _reacBookUI;

        [SerializeField] InputField searchContents;
        /// <summary>
        /// Page size exposed through BookNumberInPage; the default is one book per page.
        /// </summary>
        [SerializeField] int bookNumberInPage = 1;
        [SerializeField] GameObject bookExample;
        [SerializeField] Transform bookList;
        [SerializeField] GameObject categoryExample;
        [SerializeField] Transform categoryList;
        [SerializeField] GameObject confirmOutDialog;
        [SerializeField] Button AllCateBnt;
        [SerializeField] TMP_Text goldInLibrary;
        string curCategoryId = string.Empty;
        /// <summary>
        /// Holds the category that was open before "my_book" so BackFromMyBook can return to it.
        /// </summary>
        string preCategoryId = string.Empty;
        [SerializeField] InputField pageText;
        int curPage = 1;
        int maxPage = 1;
        List<GameObject> bookCategoryList = new List<GameObject>();
        /// <summary>
        /// Rises by one on each ShowPopup and is not reset, so the popup opened last gets the
        /// highest sortingOrder. Example: confirm gets 1, then read gets 2 and draws on top.
        /// </summary>
        int lastIndexCanvas = 0;
        [SerializeField] GameObject emptyBook;
        [SerializeField] BuyBookConfirm _buyBookConfirm;
        [SerializeField] CanNotBuyBook _canNotBuyBookPopup;
        [SerializeField] ReadBookUI _reacBookUI;
        int lastOrderPopup = 0;
        private void Awake()
        {
            Instance = this;
            API.GetCategories();
        }
        private void OnEnable()
        {
            Singleton<LoadingManager>.Instance.Hide();
            BookListInit();
            if (UIGlobal.Instance != null)
            {
                UIGlobal.Instance.ShowOnlyCurrency();
            }
            // The popups are hidden after BookListInit, so each visit to the library starts with
            // none open.
            _buyBookConfirm.gameObject.SetActive(false);
            _canNotBuyBookPopup.gameObject.SetActive(false);
            _reacBookUI.gameObject.SetActive(false);
        }
        private void OnDisable()
        {
            if (UIGlobal.Instance != null)
            {
                UIGlobal.Instance.ShowAll();
            }
        }
        public void UpdateGoldLibrary(int gold)
        {
            goldInLibrary.text = gold.ToString();
        }
        private void BookListInit()
        {
            searchContents.text = string.Empty;
            // Invoking the button's onClick runs whatever that button is wired to, instead of
            // calling the API here.
            AllCateBnt.onClick.Invoke();
        }
        /// <summary>
        /// Each category is dropped from ButtonStatusControl before it is destroyed. Entries
        /// already destroyed compare equal to null and are skipped, and the list is cleared
        /// afterwards.
        /// </summary>
        public void ResetBookCategory()
        {
            foreach (var item in bookCategoryList)
            {
                if (item != null)
                {
                    item.GetComponent<BookCategory>()?.RemoveButtonList();
                    Destroy(item);
                }
            }
            bookCategoryList.Clear();
        }
        public void ResetCategory()
        {
            // Destroys every active Book object in the scene found by FindObjectsOfType, not only
            // those under bookList.
            Book[] books = FindObjectsOfType<Book>();
            if (books != null)
            {
                foreach (var item in books)
                {
                    if (item != null)
                    {
                        Destroy(item.gameObject);
                    }
                }
            }
        }

        public void AddBookCategory(GameObject bookCategory)
        {
            bookCategoryList.Add(bookCategory);
        }

        public void SetPageText()
        {
            // Shows the page as current over total, for example "2/5".
            pageText.text = curPage.ToString() + "/" + maxPage.ToString();
        }


        public void SetGoldUI(string newGold)
        {
            goldInLibrary.text = newGold;
        }

        public void SetEmptyBook(bool isOn)
        {
            emptyBook.SetActive(isOn);
        }
        public GameObject BookSpawner()
        {
            // Spawns the template under bookList; the caller is expected to fill it, for example
            // through Book.SetBook.
            return Instantiate(bookExample, bookList);
        }

        /// <summary>
        /// Spwan Category in runtime
        /// </summary>
        /// <returns></returns>
        public GameObject BookCategorySpawner()
        {
            return Instantiate(categoryExample, categoryList);
        }

        public void CloseLibrary()
        {
            confirmOutDialog.SetActive(false);
            gameObject.SetActive(false);
        }
        /// <summary>
        /// show popup check if player still has borrowed books
        /// </summary>
        public void ShowConfirmOutDialog()
        {
            confirmOutDialog.SetActive(true);
        }
        /// <summary>
        /// Simple Prev button
        /// </summary>
        public void PreClick()
        {
            // Page 1 is the lower bound, so no request is sent. Otherwise curPage is lowered
            // before the request, for example from 3 to 2, and page 2 is asked for.
            if (curPage == 1)
            {
                return;
            }
            else
            {
                curPage--;
                API.GetAndUpdateListBook(curCategoryId, curPage);
            }
        }
        /// <summary>
        /// Simple Next button
        /// </summary>
        public void NextClick()
        {
            // At maxPage no request is sent; otherwise the next page of the current category is
            // requested.
            if (curPage == maxPage)
            {
                return;
            }
            else
            {
                curPage++;
                API.GetAndUpdateListBook(curCategoryId, curPage);
            }
        }

        /// <summary>
        /// Search button
        /// </summary>
        public void SearchClick()
        {
            // A search restarts at page 1 of the current category; this call itself passes no
            // query text.
            API.GetAndUpdateListBook(curCategoryId, 1);
        }
        /// <summary>
        /// Cancel Search button
        /// </summary>
        public void CancelSearchClick()
        {
            searchContents.text = string.Empty;
            API.GetAndUpdateListBook(curCategoryId, 1);
        }
        /// <summary>
        /// MyBook buuton
        /// </summary>
        public void MyBookClick()
        {
            // Saves the category only when leaving a normal category, so pressing My Book twice
            // does not replace it with "my_book".
            if (curCategoryId != "my_book")
            {
                preCategoryId = curCategoryId;
            }
            API.GetAndUpdateListBook("my_book", 1);
        }

        public void BackFromMyBook()
        {
            // Goes back at curPage rather than at page 1.
            API.GetAndUpdateListBook(preCategoryId, curPage);
        }

        public void ShowPopupConfirm()
        {
            ShowPopup(_buyBookConfirm.transform);
        }

        public void ShowPopupCanNotBuyBook()
        {
            ShowPopup(_canNotBuyBookPopup.transform);
        }

        public void ShowPopupReadBook()
        {
            ShowPopup(_reacBookUI.transform);
        }

        private void ShowPopup(Transform popup)
        {
            popup.gameObject.SetActive(true);
            lastIndexCanvas++;
            // The popup must carry a Canvas; the raised sortingOrder puts it in front of the
            // popups opened earlier.
            popup.GetComponent<Canvas>().sortingOrder = lastIndexCanvas;
        }
    }
}

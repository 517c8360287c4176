/*
 * A two-page reader popup. ReadBook takes a book's page count, last reading page, base url and id,
 * then loads the spread. LoadPage keeps the left page between 1 and lastPage - 1 and starts two
 * downloads, "<url>/<n>.jpg" for page n and n + 1, into the left and right images. Each successful
 * download swaps in its texture, writes the page number and updates the prev and next buttons. The
 * reading position is saved through API.SaveReadingPage when Back is pressed and when the
 * application quits.
 */
using System.Collections;
using System.Collections.Generic;
using DraneTia.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
namespace Library
{
    public class ReadBookUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; Book.OpenBook reaches the reader through it.
        /// </summary>
        public static ReadBookUI Instance;
        [SerializeField] TMP_Text bookName;
        [SerializeField] InputField leftpageInput;
        [SerializeField] InputField rightPageInput;
        [SerializeField] GameObject leftLoadImage;
        [SerializeField] GameObject rightLoadImage;
        [SerializeField] RawImage leftContents;
        [SerializeField] RawImage rightContents;
        [SerializeField] Button preBtn;
        [SerializeField] Button nextBtn;
        string urlBook;
        /// <summary>
        /// Left page of the current spread, counted from 1 once LoadPage has run.
        /// </summary>
        int curPage = 0;
        int lastPage = 1;
        string bookID;
        [SerializeField] Button backBtn;
        public void Awake()
        {
            Instance = this;
            if (backBtn != null)
            {
                backBtn.onClick.AddListener(BackClick);
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Only the left field is read on Enter; text that is not a number is ignored and
                // range is fixed by LoadPage. Example: with lastPage 10, typing 15 loads 9 and 10.
                if (int.TryParse(leftpageInput.text, out int page))
                {
                    curPage = page;
                    LoadPage();
                }
            }
        }
        private void OnApplicationQuit()
        {
            API.SaveReadingPage(bookID, curPage);
        }

        private void BackClick()
        {
            this.gameObject.SetActive(false);
            API.SaveReadingPage(bookID, curPage);
        }

        public void ReadBook(BookData bookData)
        {
            ResetBook();
            lastPage = bookData.totalPage;
            curPage = bookData.lastReadingPage;
            Debug.Log("curPage = " + curPage.ToString());
            urlBook = bookData.url;
            bookName.text = bookData.title;
            bookID = bookData.id;
            Debug.Log("urlBook = " + urlBook);
            LoadPage();
        }

        private void ResetBook()
        {
            curPage = 0;
            lastPage = 1;
            urlBook = string.Empty;
        }
        public void OpenPrePage()
        {
            // Moves a whole spread back; LoadPage clamps, so from page 1 the value -1 becomes 1
            // again.
            curPage -= 2;
            LoadPage();
        }
        public void OpenNextPage()
        {
            curPage += 2;
            LoadPage();
        }
        public void OpenFirstPage()
        {
            curPage = 1;
            LoadPage();
        }
        public void OpenLastPage()
        {
            // The last spread starts at lastPage - 1, so the right image shows lastPage. Example:
            // lastPage 10 gives pages 9 and 10.
            curPage = lastPage - 1;
            LoadPage();
        }

        public void LoadPage()
        {
            // The lower bound is applied before the upper one, so with lastPage 1 the page ends as
            // 0: it becomes 1, then 1 > 0 sets it to 0.
            if (curPage <= 0)
            {
                curPage = 1;
            }
            if (curPage > lastPage - 1)
            {
                curPage = lastPage - 1;
            }
            string leftImageUrl = urlBook + "/" + curPage.ToString() + ".jpg";
            StartCoroutine(LoadImage(leftImageUrl, leftContents, leftLoadImage, leftpageInput, curPage));
            string rightImageUrl = urlBook + "/" + (curPage + 1).ToString() + ".jpg";
            // The two downloads run independently and may finish in either order.
            StartCoroutine(LoadImage(rightImageUrl, rightContents, rightLoadImage, rightPageInput, curPage + 1));
        }
        private IEnumerator LoadImage(string imageUrl, RawImage contents, GameObject loadImage, InputField pageInput, int page)
        {
            loadImage.SetActive(true);
            // The page field is cleared while loading and refilled only on success, so a failed
            // page leaves it blank.
            pageInput.text = string.Empty;
            using UnityWebRequest webData = UnityWebRequestTexture.GetTexture(imageUrl);
            yield return webData.SendWebRequest();
            loadImage.SetActive(false);
            Texture2D tex = null;
            if (webData.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("connectErorr");
            }
            else
            {
                tex = DownloadHandlerTexture.GetContent(webData);
                if (tex != null)
                {
                    if (contents.texture != null)
                    {
                        // Each download makes a new Texture2D, so the old one is destroyed before
                        // being replaced.
                        Destroy(contents.texture);
                    }
                    contents.texture = tex;
                    pageInput.text = page.ToString();
                    // Uses curPage as it is when this download finishes, which may differ from
                    // when it started.
                    checkFirstPage();
                }
            }
        }

        /// <summary>
        /// At page 1 or below only Next shows; at lastPage - 1 or above only Prev shows. The first
        /// test wins, so with lastPage 2 page 1 shows Next only.
        /// </summary>
        private void checkFirstPage()
        {
            if (preBtn != null && nextBtn != null)
            {
                if (curPage <= 1)
                {
                    preBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(true);
                    return;
                }
                if (curPage >= lastPage - 1)
                {
                    preBtn.gameObject.SetActive(true);
                    nextBtn.gameObject.SetActive(false);
                    return;
                }
                preBtn.gameObject.SetActive(true);
                nextBtn.gameObject.SetActive(true);
            }
        }
    }
}

/*
 * Each instance is one book card in the library list. SetBook fills the title, author and price,
 * starts downloading the cover, and switches to the unlocked look when the book is already
 * received. The read buttons open the shared read popup and pass this card's BookData to
 * ReadBookUI. The buy button compares the player's gold in Config with the price. It then shows
 * either a confirm popup, whose handler sends the purchase request, or a not-enough-gold popup,
 * and both get the card's cover and texts.
 */
using DraneTia.APIDataType;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Library
{
    public class Book : MonoBehaviour
    {
        [SerializeField] List<GameObject> lockElements = new List<GameObject>();
        [SerializeField] List<GameObject> unLockElements = new List<GameObject>();
        [SerializeField] RawImage coverImage;
        [SerializeField] GameObject loadImage;
        [SerializeField] TMP_Text bookName;
        [SerializeField] TMP_Text authorName;
        [SerializeField] TMP_Text cost;
        [SerializeField] Button ReadBnt;
        [SerializeField] Button ReadBnt2;
        [SerializeField] Button BuyBnt;
        public BookData bookData;
        private int curGold;
        private void OnEnable()
        {
            // The null-conditional calls let a card prefab leave any of the three buttons
            // unassigned.
            ReadBnt2?.onClick.AddListener(OpenBook);
            ReadBnt?.onClick.AddListener(OpenBook);
            BuyBnt?.onClick.AddListener(BuyClick);
        }
        private void OpenBook()
        {
            LibraryControl.Instance.ShowPopupReadBook();
            // Showing the popup first activates its object, which runs ReadBookUI.Awake and sets
            // Instance on first open; the ?. skips the call if Instance is still null.
            ReadBookUI.Instance?.ReadBook(bookData);
        }
        public void BuyClick()
        {
            if (CheckEnoughGold())
            {
                BuyBookConfirm confirm = LibraryControl.Instance.ConfirmBuyBook;
                LibraryControl.Instance.ShowPopupConfirm();
                // Buy is only registered here as the handler; the purchase request is sent later,
                // when the confirm popup invokes it.
                confirm.SetHandle(Buy);
                string msg = "Để sở hữu và đọc quyển sách này, cháu cần trả " + bookData.gold.ToString() + " vàng, cháu đồng ý chứ?";
                confirm.SetContents(msg);
                // Copies whatever texture the cover holds at this moment, so a cover still
                // downloading is not shown in the popup.
                confirm.gameObject.GetComponent<LoadBookInfor>().LoadBook(coverImage, bookName, authorName);
            }
            else
            {
                CanNotBuyBook canNotBuy = LibraryControl.Instance.CanNotBuyBookPopup;
                LibraryControl.Instance.ShowPopupCanNotBuyBook();
                canNotBuy.SetContents("Cháu không đủ vàng để mượn sách!");
                canNotBuy.gameObject.GetComponent<LoadBookInfor>().LoadBook(coverImage, bookName, authorName);
            }
        }

        /// <summary>
        /// SetBook calls this only when received is true, and nothing here switches a card back to
        /// the locked look.
        /// </summary>
        private void UnlockBook()
        {
            foreach (var item in lockElements)
            {
                item.SetActive(false);
            }
            foreach (var item2 in unLockElements)
            {
                item2.SetActive(true);
            }
        }
        public void Buy()
        {
            // Sends only the book id; this class changes no gold or lock state itself.
            API.RequestBuyBook(bookData.id);
        }
        public bool CheckEnoughGold()
        {
            // Without data or Config it returns false, so BuyClick shows the not-enough-gold
            // popup. Example: 50 gold against a price of 50 passes, since the test is >=.
            if(bookData == null) return false;
            if(Config.Instance == null) return false;
            return (Config.Instance.Gold >= bookData.gold);
        }
        public void SetBook(BookData bkData)
        {
            bookData = bkData;
            bookName.text = bkData.title;
            authorName.text = bkData.author;
            cost.text = bkData.gold.ToString();
            Debug.Log("CoverURL = " + bkData.coverUrl);
            StartCoroutine(LoadImage(bkData.coverUrl));
            if (bkData.received)
            {
                UnlockBook();
            }
        }

        private IEnumerator LoadImage(string imageUrl)
        {
            loadImage.SetActive(true);
            using UnityWebRequest webData = UnityWebRequestTexture.GetTexture(imageUrl);
            yield return webData.SendWebRequest();
            loadImage.SetActive(false);
            Texture2D tex = new Texture2D(0, 0);
            // On failure the error is only logged and coverImage keeps its current texture; the
            // spinner was already hidden above.
            if (webData.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("connectErorr");
            }
            else
            {
                tex = DownloadHandlerTexture.GetContent(webData);
                if (tex != null)
                {
                    coverImage.texture = tex;
                }
            }
        }
    }

}

/*
 * Copies a book card's cover texture, title and author into this popup's own intro fields, as used
 * by the buy and can't-buy popups.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    public class LoadBookInfor : MonoBehaviour
    {
        [SerializeField] RawImage introCoverImage;
        [SerializeField] GameObject introLoadImage;
        [SerializeField] TMP_Text introBookName;
        [SerializeField] TMP_Text introAuthorName;

        public void LoadBook(RawImage rawImage, TMP_Text bookName, TMP_Text authorName)
        {
            // The spinner is hidden first and shown only when no RawImage is given; the texture is
            // assigned, not duplicated.
            introLoadImage.SetActive(false);
            if (rawImage != null)
            {
                introCoverImage.texture = rawImage.texture;
            }
            else
            {
                introLoadImage.SetActive(true);
            }
            introBookName.text = bookName.text;
            introAuthorName.text = authorName.text;
        }
    }
}

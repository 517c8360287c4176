/*
 * Represents one category button. GetCategoryData stores the category's display name and id, and a
 * click requests page 1 of that category's books through API.GetAndUpdateListBook. AddButtonList
 * and RemoveButtonList register or drop this object's ButtonStatus in a shared
 * ButtonStatusControl.
 */
using DraneTia.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    public class BookCategory : MonoBehaviour
    {
        /// <summary>
        /// Stays empty until GetCategoryData runs, so a click before then requests books with an
        /// empty id.
        /// </summary>
        string catagoryId = string.Empty;
        [SerializeField] ButtonStatusControl buttonStatusControl;
        [SerializeField] TMP_Text categoryName;
        [HideInInspector] Button btn;
        private void Awake()
        {
            btn = GetComponent<Button>();
            btn?.onClick.AddListener(OpenBookCategory);
        }
        /// <summary>
        /// use Library API
        /// </summary>
        public void OpenBookCategory()
        {
            API.GetAndUpdateListBook(catagoryId, 1);
        }
        public void GetCategoryData(BookCategoryData data)
        {
            categoryName.text = data.name;
            catagoryId = data.id;
        }
        public void AddButtonList()
        {
            buttonStatusControl.btns.Add(GetComponent<ButtonStatus>());
        }
        public void RemoveButtonList()
        {
            buttonStatusControl.btns.Remove(GetComponent<ButtonStatus>());
        }
    }
}

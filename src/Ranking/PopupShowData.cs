/*
 * Shows one leaderboard category. Initialized stores the category, wires both tabs and the close
 * button, sets the panel title, fills the time dropdown from RankingDataManager and loads its
 * first entry. Picking a time finds that time group and its child for the category, copies up to
 * two endpoints into the tabs and clicks the first tab, which requests rankings through API and
 * marks that tab selected.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ranking
{
    public class PopupShowData : MonoBehaviour
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private TMP_Text txtTitle;
        [SerializeField] private Dropdown dropdownTime;
        [SerializeField] private ButtonShowData btnAll;
        [SerializeField] private ButtonShowData btnQuick;
        [SerializeField] private RankingInScenePopup rankingInScenePopup;
        
        private BECategoryName _type;
        /// <summary>
        /// A tab button with its selection marker. The endpoint is read when the button is clicked,
        /// so any later assignment to it takes effect.
        /// </summary>
        [Serializable]
        class ButtonShowData
        {
            public Button btn;
            public GameObject objSelect;
            public string endpoint;
            public void Click()
            {
                btn.onClick.Invoke();
            }
            /// <summary>
            /// Replaces earlier listeners and clears the marker. On click, the caller's action runs
            /// first, then the request, and then the marker is shown.
            /// </summary>
            public void RegisterOnClick(Action onclick)
            {
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(()=>
                {
                    onclick?.Invoke();
                    API.GetRankingWithEndpoint(endpoint);
                    objSelect.SetActive(true);
                    
                });
                objSelect.SetActive(false);
            }

            public void HideActive()
            {
                objSelect.SetActive(false);
            }
        }
        
        public void Initialized(BECategoryName type)
        {
            _type = type;
            btnAll.RegisterOnClick(() =>
            {
                btnQuick.HideActive();
                rankingInScenePopup.BeginShowData();
            });
            
            btnQuick.RegisterOnClick(() =>
            {
                btnAll.HideActive();
                rankingInScenePopup.BeginShowData();
            });
            

            btnClose.onClick.RemoveAllListeners();
            btnClose.onClick.AddListener(OnClickButtonClose);
            
            // The title comes from the first time group's child whose Name equals the category
            // name, and at least one child must match or the indexing throws.
            var posCategory = Singleton<RankingDataManager>.Instance.bELeaderBoardCategoryRanking[0].Childrens.Where(x=>x.Name.Equals(type.ToString())).ToList();
            txtTitle.text =posCategory[0].Text;
            
            gameObject.SetActive(true);
            InitializedDropdownTime();
        }

        void OnClickButtonClose()
        {
            gameObject.SetActive(false);
        }

        void InitializedDropdownTime()
        {
            dropdownTime.onValueChanged.RemoveAllListeners();
            dropdownTime.onValueChanged.AddListener(HandleDropdownTimeValueChanged);
            dropdownTime.options.Clear();
            foreach (var VARIABLE in Singleton<RankingDataManager>.Instance.bELeaderBoardCategoryRanking)
            {
                dropdownTime.options.Add(new Dropdown.OptionData(VARIABLE.Text));
            }
            dropdownTime.value = 0;
            // Setting value to 0 raises no event when it is already 0, so the handler is called
            // directly.
            HandleDropdownTimeValueChanged(0);
        }

        void HandleDropdownTimeValueChanged(int value)
        {
            rankingInScenePopup.BeginShowData();
            var typeTime = dropdownTime.options[value].text;

            var posType = Singleton<RankingDataManager>.Instance.bELeaderBoardCategoryRanking
                .Where(x => x.Text.Equals(typeTime)).FirstOrDefault();
            // The options were built from each group's Text, so the selected label finds its
            // group. A missing group or child leaves the tabs as they were.
            if (posType == null)
            {
                return;
            }
            
            var pos2 = posType.Childrens.Where(x => x.Name.Equals(_type.ToString())).FirstOrDefault();
            if (pos2 == null)
            {
                return;
            }

            btnAll.endpoint = pos2.Childrens[0].EndPoint;
            // A child with one endpoint hides the second tab; a child with two gives the tabs
            // Childrens[0] and Childrens[1].
            if (pos2.Childrens.Count < 2)
            {
                btnQuick.btn.gameObject.SetActive(false);
            }
            else
            {
                btnQuick.btn.gameObject.SetActive(true);
                btnQuick.endpoint = pos2.Childrens[1].EndPoint;
            }
            
            btnAll.Click(); 
        }
    }
}

/*
 * Each time the popup is enabled, it hides the detail panel, wires the close button to remove the
 * Ranking scene, requests leaderboard categories through API, and binds each category button to
 * open PopupShowData for its BECategoryName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ranking
{
    public class PopupRanking : MonoBehaviour
    {
        [SerializeField] private Button btnClose;
        [SerializeField] private PopupShowData popupShowData;
        [SerializeField] private List<ButtonRanking> btns;
        

        [Serializable]
        class ButtonRanking
        {
            public Button btnCatagory;
            public BECategoryName name;
        }

        private void OnEnable()
        {
            popupShowData.gameObject.SetActive(false);

            // OnEnable runs on every activation, so listeners are cleared before new ones are
            // added, which stops duplicates from stacking.
            btnClose.onClick.RemoveAllListeners();
            btnClose.onClick.AddListener(OnClickButtonClose);

            API.GetLeaderBoardCategory();
            
            foreach (var btn in btns)
            {
                // The local copy gives each lambda its own entry.
                var tam = btn;
                btn.btnCatagory.onClick.RemoveAllListeners();
                btn.btnCatagory.onClick.AddListener(() =>
                {
                    popupShowData.Initialized(tam.name);
                });

            }
        }

        void OnClickButtonClose()
        {
           
            Singleton<SceneBase>.Instance.RemoveScene("Ranking");
           
        }
    }
}

/*
 * Drives one balloon object. On Start it picks a random sprite for its image, Setup writes the
 * given word into its text label, and touching a collider tagged Border destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DraneTia;

namespace DraneTia
{
    public class BallonSetting : SimpleSingleton<BallonSetting> 
    {
        [SerializeField]
        private TMP_Text wordText;
        [SerializeField]
        private Image imgBallon;
        [SerializeField]
        private List<Sprite> sprtBalloon;


        private void Awake()
        {       
            gameObject.SetActive(true);
        }
        private void Start()
        {
            LoadAvatarBallon();
        }
        private void LoadAvatarBallon()
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Count-1; an empty list makes the indexer throw.
            imgBallon.sprite = sprtBalloon[UnityEngine.Random.Range(0, sprtBalloon.Count)];
        }
        void Update()
        {

        }
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "Border") 
            {
                Debug.Log("Cham bien r");
                Destroy(this.gameObject);
            }
        }
        public void Setup(string wordOutput) 
        {
            wordText.text = wordOutput;
        }
    }
}

/*
 * Exit button for viewers. A click returns to the main game through RoomManager and then disables
 * the button, so further clicks do nothing.
 */
using Brirovel.Room;
using UnityEngine;
using UnityEngine.UI;

public class ViewerControlUI : MonoBehaviour
{
   [SerializeField] private Button exitButton;

   private void Start()
   {
       exitButton.onClick.AddListener(OnExitGameOnClick);
       exitButton.interactable = true;
   }

   private void OnExitGameOnClick()
   {
       RoomManager.Instance.GoBackToMainGame();
       
       exitButton.interactable = false;
   }
}

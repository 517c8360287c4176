/*
 * While enabled, adds one to Config's show-cursor and lock-movement counters for each flag that is
 * set, and subtracts the same amounts when disabled.
 */
using UnityEngine;

public class UIRequestCursor : MonoBehaviour
{
   
   [SerializeField] private bool lockMovement = true;
   [SerializeField] private bool showCursor = true;

   private void OnEnable() {
      
      if(showCursor)
      {
         Singleton<Config>.Instance.AddNumberShowCursor();
      }
      if(lockMovement)
      {
         Singleton<Config>.Instance.AddNumberLockMovement();
      }
   }

   /// <summary>
   /// Subtracts according to the flags at disable time, so changing them while enabled would leave
   /// the counters unbalanced.
   /// </summary>
   private void OnDisable() {
      
      if(showCursor)
      {
         Singleton<Config>.Instance.MinusNumberShowCursor();
      }
      if(lockMovement)
      {
         Singleton<Config>.Instance.MinusNumberLockMovement();
      }
   }
}

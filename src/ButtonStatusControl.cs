/*
 * Holds a group of ButtonStatus entries and turns off every non-null one, so a button can clear
 * its siblings before selecting itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonStatusControl : MonoBehaviour
{

    public List<ButtonStatus> btns = new List<ButtonStatus>();

    public void SetOffAll()
    {
        foreach(ButtonStatus btnStt in btns)
        {
            if(btnStt!= null)
            {
                btnStt.SetOff();
            }
        }
    }
}

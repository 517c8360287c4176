/*
 * Switches the room-creation panel between its normal and ticket forms according to the shared
 * RoomData mode. Each Show method resets the chosen form before activating it, and deactivates the
 * other form, so only one fresh form is visible.
 */
using System;
using DraneTia;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using _1.Game.Scripts.DTO;
public class RoomCreate : MonoBehaviour
{
    [SerializeField] private RoomCreateNormal createNormal;
    [SerializeField] private RoomCreateTicket createTicket;

    public RoomCreateNormal CreateNormal => createNormal;
    public RoomCreateTicket CreateTicket => createTicket;

    public void ShowCreateNormal()
    {
        createNormal.ResetData();
        gameObject.SetActive(true);
        createNormal.gameObject.SetActive(true);
        createTicket.gameObject.SetActive(false);
    }

    public void ShowCreateTicket()
    {
        createTicket.ResetData();
        gameObject.SetActive(true);
        createNormal.gameObject.SetActive(false);
        createTicket.gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Only the TICKET mode opens the ticket form; any other mode opens the normal form.
    /// </summary>
    public void Show()
    {
        Debug.LogError("RoomMode 3 " + Singleton<RoomData>.Instance.Mode.ToString());
        if (Singleton<RoomData>.Instance.Mode.Equals(RoomMode.TICKET))
        {
            ShowCreateTicket();    
        }
        else
        {
            ShowCreateNormal();
        }
    }
}

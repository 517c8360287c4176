/*
 * Tracks a gift button: not received, received but not sent, or received and sent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;


public enum GiftBtnStatus
{
    NOTRECEIVED, RECEIVEDNOTSENT, RECEIVEDSENT
}

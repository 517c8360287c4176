/*
 * Fills one chat message row from a ChatUnitResult: it shows the sender name in upper case, sets
 * an avatar sprite looked up through ChatHandle, and places the trimmed message in one of two text
 * boxes chosen by the message's length.
 */
using System;
using DraneTia;
using DraneTia.APIDataType;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    public class ChatUnit : MonoBehaviour
    {
        [SerializeField] private int maxCharInLine = 10;
        [SerializeField] private Text txtShortMessage;
        [SerializeField] private Text txtLongMessage;
        [SerializeField] private TMPro.TMP_Text txtName;
        [SerializeField] private Image avatar;

        public void SetData(ChatUnitResult data)
        {
            // Update avatar
            txtName.text = data.userName.ToUpper();
            // The avatar is left unchanged when no ChatHandle instance exists or no avatar Image
            // is assigned. The name and message are still filled in.
            if (ChatHandle.Instance && avatar)
            {
                avatar.sprite = ChatHandle.Instance.GetSpriteByIndex(data.characterIndex);
            }

            // Only the trimmed length counts. With the default limit of 10, "  hello there! "
            // trims to 12 characters and goes to the long box, while "hi" goes to the short one.
            // Only the chosen box's parent is switched on; the other box's parent is left as it
            // was.
            if (data.messageContent.Trim().Length > maxCharInLine)
            {
                txtLongMessage.transform.parent.gameObject.SetActive(true);
                txtLongMessage.text = data.messageContent.Trim();
            }
            else
            {
                txtShortMessage.transform.parent.gameObject.SetActive(true);
                txtShortMessage.text = data.messageContent.Trim();
            }
        }
    }
}

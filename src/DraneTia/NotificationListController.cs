/*
 * Every frame, sets the vertical scrollbar's handle size back to zero whenever it differs, so a
 * resize by layout is undone on the next frame.
 */
using Brirovel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class NotificationListController : MonoBehaviour
    {
        [SerializeField]
        private Scrollbar verticalScrollbar;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Scroll bar diseable handler
            if (verticalScrollbar != null)
            {
                // Writes only when the size has changed.
                if (!verticalScrollbar.size.Equals(0f))
                {
                    verticalScrollbar.size = 0f;
                }
            }


        }
    }
}

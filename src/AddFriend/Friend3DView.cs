/*
 * Shows one character model at a time under this object. Each Show destroys the previous copy,
 * instantiates the given prefab and copies the sample transform's local position, rotation and
 * scale onto it.
 */
using UnityEngine;

namespace AddFriend
{
    public class Friend3DView : MonoBehaviour
    {
        public static Friend3DView Instance;
        [SerializeField] private Transform sample;

        /// <summary>
        /// Holds the current copy; this field hides the component's own gameObject property.
        /// </summary>
        private GameObject gameObject;

        private void Awake()
        {
            Instance = this;
        }

        public void Show(GameObject gO)
        {
            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }

            if (gO != null)
            {
                this.gameObject = Instantiate(gO, transform);
            }

            if (this.gameObject != null&& sample !=null)
            {
                this.gameObject.transform.localPosition = sample.localPosition;
                this.gameObject.transform.localRotation = sample.localRotation;
                this.gameObject.transform.localScale = sample.localScale;
            }
        }
    }
}

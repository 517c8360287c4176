// Stand-in for Unity's UnityEngine.UI.Graphic (engine not available here).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual void SetNativeSize()
        {
        }
    }
}

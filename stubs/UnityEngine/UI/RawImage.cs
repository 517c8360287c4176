// Stand-in for Unity's UnityEngine.UI.RawImage (engine not available here).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        private Texture _texture;

        public Texture texture
        {
            get => _texture;
            set => _texture = value;
        }
    }
}

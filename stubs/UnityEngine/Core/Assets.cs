// Stand-in for Unity's asset types (engine not available here): TextAsset holds text; Sprite, Texture, Texture2D,
// AudioClip, Material, Shader, Mesh, Font, Avatar and AnimationClip are blank placeholders that keep what is set.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset()
        {
            _bytes = Array.Empty<byte>();
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                bool bom = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(_bytes, 3, _bytes.Length - 3) : Encoding.UTF8.GetString(_bytes);
            }
        }

        public override string ToString() => text;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private byte[] _data = Array.Empty<byte>();

        internal Texture2D()
        {
        }

        /// <summary>
        /// Width and height are dropped here, while Unity makes a texture of that size.
        /// </summary>
        public Texture2D(int width, int height)
        {
        }

        /// <summary>
        /// The bytes are kept undecoded and true is returned for any input, while Unity decodes the
        /// image and returns false on bad data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            _data = data ?? Array.Empty<byte>();
            return true;
        }

        public byte[] EncodeToPNG() => _data;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; set; }

        // A blank clip is silence.
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Clear(data);
            return true;
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public void SetTextureOffset(string name, Vector2 value)
        {
        }
    }

    public class Mesh : Object
    {
    }

    public class Font : Object
    {
    }

    public class Avatar : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}

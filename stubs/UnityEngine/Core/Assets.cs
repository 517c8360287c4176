// Stand-in for Unity's asset types (engine not available here): TextAsset holds text; Sprite, Texture, Texture2D,
// AudioClip, Material, Shader, Mesh, Font, Avatar and AnimationClip are blank placeholders that keep what is set.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? "");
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

        public byte[] bytes => (byte[])_bytes.Clone();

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

        public Texture2D(int width, int height)
        {
        }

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
        private float[] _samples = Array.Empty<float>();

        public float length { get; set; }
        public int samples => _samples.Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _samples = new float[lengthSamples * channels], length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = _samples.Length == 0 ? 0f : _samples[(offsetSamples + i) % _samples.Length];
            }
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

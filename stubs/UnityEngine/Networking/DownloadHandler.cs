// Stand-in for Unity's UnityEngine.Networking download handlers (engine not available here).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        private volatile byte[] _data;

        public byte[] data => _data;
        /// <summary>
        /// Always decodes the bytes as UTF-8, even when the response names another charset; Unity
        /// uses the Content-Type charset when one is given.
        /// </summary>
        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);
        public bool isDone => _data != null;

        internal void Receive(byte[] body) => _data = body;

        public void Dispose()
        {
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D _texture;

        /// <summary>
        /// The readable flag is ignored in this stub, while Unity uses it to decide whether the
        /// texture's pixels can be read.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        // A placeholder texture that keeps the downloaded bytes; made on first read (main thread).
        public Texture2D texture
        {
            get
            {
                if (_texture == null && data != null)
                {
                    _texture = new Texture2D(2, 2);
                    _texture.LoadImage(data);
                }
                return _texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (!(www.downloadHandler is DownloadHandlerTexture handler))
                throw new InvalidOperationException("Can't get a DownloadHandlerTexture from the request");
            if (!www.isDone)
                throw new InvalidOperationException("Cannot get content from an unfinished UnityWebRequest object");
            return handler.texture;
        }
    }
}

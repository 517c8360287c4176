/*
 * Scrolls the listed texture properties on a renderer's material every frame by adding speed times
 * frame time to a running offset; a speed of (0.5, 0) moves the texture half its width per second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Invector
{
    public class vAnimateUV : MonoBehaviour
    {
        public string[] textureParameters = { "_MainTex" };
        public Vector2 speed;
        public Renderer _renderer;
        private Vector2 offSet;

        void Update()
        {
            offSet.x += speed.x * Time.deltaTime;
            offSet.y += speed.y * Time.deltaTime;

            for (int i = 0; i < textureParameters.Length; i++)
            {
                _renderer.material.SetTextureOffset(textureParameters[i], offSet);
            }
        }
    }
}

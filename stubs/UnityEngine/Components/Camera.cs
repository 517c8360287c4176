// Stand-in for Unity's UnityEngine.Camera (engine not available here).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float _orthographicSize = 5f;
        private float _fieldOfView = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize
        {
            get => _orthographicSize;
            set => _orthographicSize = value;
        }

        public float fieldOfView
        {
            get => _fieldOfView;
            set => _fieldOfView = value;
        }

        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera tagged MainCamera; failing that, any enabled camera in the scene.
        public static Camera main
        {
            // Unity gives null when no enabled camera has the MainCamera tag; this stub falls back
            // to another camera.
            get
            {
                Camera any = null;
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled) continue;
                    if (camera.CompareTag("MainCamera")) return camera;
                    if (any == null) any = camera;
                }
                return any;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = pos.x / Screen.width * 2f - 1f;
            float y = pos.y / Screen.height * 2f - 1f;
            var rotation = transform.rotation;
            var forward = rotation * Vector3.forward;
            var right = rotation * Vector3.right;
            var up = rotation * Vector3.up;
            // Rays start at the camera position and span the whole screen; Unity starts them on
            // the near clip plane within the camera's pixel rect.
            if (orthographic)
                return new Ray(transform.position + right * (x * _orthographicSize * aspect) + up * (y * _orthographicSize), forward);
            float tan = MathF.Tan(_fieldOfView * MathF.PI / 360f);
            return new Ray(transform.position, forward + right * (x * tan * aspect) + up * (y * tan));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? _orthographicSize : local.z * MathF.Tan(_fieldOfView * MathF.PI / 360f);
            if (halfHeight == 0f) halfHeight = 1e-6f;
            return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }
    }
}

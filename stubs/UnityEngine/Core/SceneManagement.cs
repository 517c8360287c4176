// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes are named sets of root
// objects built by Engine.SceneBuilder; loads and unloads take effect at the start of the next frame.
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal string Name;
        internal int Handle;
        internal int BuildIndex;
        internal bool IsLoaded;
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data)
        {
            m_Data = data;
        }

        public string name => m_Data?.Name;
        public int buildIndex => m_Data != null ? m_Data.BuildIndex : -1;
        public bool isLoaded => m_Data != null && m_Data.IsLoaded;
        public bool IsValid() => m_Data != null;

        /// <summary>
        /// Gathers roots from every live object whether or not the scene is loaded; Unity throws an
        /// ArgumentException for a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.m_Scene == m_Data && go.transform.m_Parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;
        public override int GetHashCode() => m_Data != null ? m_Data.Handle : 0;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.s_Scenes.Count;
        public static Scene GetActiveScene() => new Scene(Engine.s_ActiveScene);
        public static Scene GetSceneAt(int index) => new Scene(Engine.s_Scenes[index]);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.QueueSceneOp(sceneName, mode, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.QueueSceneOp(sceneName, mode, false);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.QueueSceneOp(sceneName, LoadSceneMode.Additive, true);
    }
}

/*
 * Records the names of scenes it has loaded so that LoadScene skips any name already recorded;
 * "Login" is recorded from the start. A Single load first removes the names of all currently open
 * scenes from the record. RemoveScene unloads a scene only if it is open, but always forgets its
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneBase : Singleton<SceneBase>
{
    List<string> _scenes = new List<string>() { "Login" };
    public void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Additive, bool isAsync = true)
    {
        if (ContainScene(sceneName))
        {
            return;
        }
        if (mode == LoadSceneMode.Single)
        {
            // A Single load replaces the open scenes, so their names are removed to allow them to
            // be loaded again later.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                _scenes.Remove(SceneManager.GetSceneAt(i).name);
            }
        }
        if (isAsync)
            SceneManager.LoadSceneAsync(sceneName, mode);
        else
            SceneManager.LoadScene(sceneName, mode);
        // The name is recorded as soon as the load starts, before an async load finishes, so a
        // second request made while loading is also skipped.
        _scenes.Add(sceneName);
    }

    public void RemoveScene(string sceneName)
    {
        if (IsAnOpenedScene(sceneName))
        {
            SceneManager.UnloadSceneAsync(sceneName);
        }
        _scenes.Remove(sceneName);
    }

    public bool IsAnOpenedScene(string name)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name.Equals(name))
                return true;
        }
        return false;
    }

    private bool ContainScene(string sceneName)
    {
        foreach (var cachedScene in _scenes)
        {
            if (cachedScene.Equals(sceneName))
            {
                return true;
            }
        }
        return false;
    }
}

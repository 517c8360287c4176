// Stand-in for the MainGame scene's locked lands (scene file not available here): the land control with one land per
// land the server lists, each with a solid lock range tagged "LockLand", the hidden unlock confirmation and notice, and
// TouchLockLand on the avatar prefab.
using LockLand;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillMainGame_Lands()
        {
            Engine.Wire(new GameObject("LockLandControl").AddComponent<LockLandControl>().gameObject);
            Items("LockLandControl", "lockLands", "LockLandControl", new[] { "Land0", "Land1" }, (land, i) =>
            {
                land.transform.position = new Vector3(i == 0 ? 30f : -30f, 0f, -40f);
                var range = (GameObject)Field(typeof(Land), "lockRange").GetValue(land);
                range.tag = "LockLand";
                range.AddComponent<MeshRenderer>();
                range.AddComponent<BoxCollider>();
                ((GameObject)Field(typeof(Land), "effect").GetValue(land)).SetActive(false);
            });
            foreach (Component handle in new Component[] { new GameObject("ConfirmHandle").AddComponent<ConfirmHandle>(), new GameObject("NotifyHandle").AddComponent<NotifyHandle>() })
            {
                Engine.Wire(handle.gameObject);
                handle.gameObject.SetActive(false);
            }
            WorldPlayer avatar = Resources.Load<WorldPlayer>("WorldPlayer");
            if (avatar.GetComponent<TouchLockLand>() == null)
            {
                avatar.gameObject.AddComponent<TouchLockLand>();
            }
        }
    }
}

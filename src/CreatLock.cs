/*
 * Each time the object is enabled, it places one fresh copy of the lock prefab under each listed
 * parent, destroying the copies from the previous enable first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatLock:MonoBehaviour
{
    public List<Transform> parents = new List<Transform>();

    public GameObject locks;

    private readonly List<GameObject> createdLocks = new List<GameObject>();

    private void OnEnable()
    {
        // Earlier copies are destroyed first so that repeated enables never stack several locks on
        // the same parent.
        foreach (GameObject createdLock in createdLocks)
        {
            if (createdLock != null)
                Destroy(createdLock);
        }
        createdLocks.Clear();
        if (locks != null)
        {
            // Null parents are skipped. If locks is null, the list stays empty and nothing is
            // created.
            foreach (Transform itemImageParent in parents)
            {
                if(itemImageParent!=null)
                    createdLocks.Add(Instantiate(locks, itemImageParent));
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

public class CreatLock:MonoBehaviour
{
    public List<Transform> parents = new List<Transform>();

    public GameObject locks;

    private void OnEnable()
    {
        if (locks != null)
        {
            foreach (Transform itemImageParent in parents)
            {
                if(itemImageParent!=null)
                    Instantiate(locks, itemImageParent);
            }
        }
    }
}

/*
 * Shows one boat model by index: every child of this object is hidden first, then the listed boat
 * at that index is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingBoatHolder : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> listBoats;

    public void SelectBoat(int index)
    {
        foreach (Transform holder in transform)
        {
            holder.gameObject.SetActive(false);
        }
            
        listBoats[index].gameObject.SetActive(true);
    }
}

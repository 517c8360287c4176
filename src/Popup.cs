/*
 * Marks a popup prefab with its start-active flag and sort order; in the editor, OnValidate copies
 * the sort order into the required Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas), typeof(GraphicRaycaster))]
public class Popup : MonoBehaviour
{
    [SerializeField]
    bool activeOnAwake = true;
    [SerializeField]
    int sortOder;
    public bool ActiveOnAwake => activeOnAwake;
    public int SortOrder => sortOder;

    void OnValidate()
    {
        GetComponent<Canvas>().sortingOrder = sortOder;
    }
}

using UnityEngine;
using DraneTia;

public class Map : MonoBehaviour {
    [SerializeField] private Transform defaultPosition;

    void Start () {
    }

    /// <summary>
    /// get spawn point (o position default) in map
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDefaultPosition () {
        return defaultPosition.position;
    }
}

/*
 * In Awake, instantiates the map prefab named by Config.MapNames at Config.Instance.IndexMap and
 * stores its spawn point in Config.DefaultPosition.
 */
using UnityEngine;
using DraneTia;
using Brirovel.Room;

public class MapManager : MonoBehaviour
{
    private void Awake()
    {
        LoadMap();
    }

    private void LoadMap () {
        var indexMap = Config.Instance.IndexMap;
        Map map = Instantiate (Resources.Load<Map> ("Map/" + Config.MapNames[indexMap]));
        Config.DefaultPosition = map.GetDefaultPosition ();
    }
}

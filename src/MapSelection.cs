/*
 * Panel listing the MapItems. Init shows it and refreshes every item, and Back clears equipped
 * items and returns to the login form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DraneTia;

public class MapSelection : MonoBehaviour {
    [SerializeField] private Button btnBack;
    [SerializeField] private Transform mapHolder;
    [SerializeField] private List<MapItem> mapItems;
    void Start () {
        btnBack.onClick.AddListener (OnClickBack);
    }

    public void Init () {
        this.gameObject.SetActive(true);
        GetMapIds ();
    }

    private void GetMapIds () {
        foreach (MapItem item in mapItems) {
            item.Init ();
        }
    }

    public void Hide () {
        this.gameObject.SetActive (false);
    }

    private float _time;

    private void OnClickBack () {
        // The new User is built from the stored user name and password and is not assigned to
        // anything here.
        new User (Config.Instance.UserName, Config.Instance.Password);
        this.gameObject.SetActive (false);
        
        SkinManager.Instance.EquipmentUsers.Clear();
        Login.Instance.HideLoadingAPI ();
        Login.Instance.ShowLoginForm ();
    }
}

/*
 * Manages popups. Register instantiates a popup under a lazily created PopupHolder and hides or
 * caches the others according to the mode. Return hides the current popup and reactivates the
 * cached one with the highest sort order, and ReturnAll hides everything. These calls share
 * _currentPopup and _cachePopups. Separately, ShowPopupUpdate creates the update popup once under
 * canvasToShow and raises its canvas order on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupRoot : Singleton<PopupRoot>
{
    GameObject _popup;
    [SerializeField]
    Canvas canvasToShow;

    List<Popup> _cachePopups = new List<Popup>();
    Popup _currentPopup;

    [SerializeField]
    Popup popupUpdatePrefab;

    /// <summary>
    /// Incremented on every ShowPopup call so the most recently shown popup sorts above earlier
    /// ones; the first call sets it to 101.
    /// </summary>
    private int lastOrderPopup = 100;

    Popup popupUpdateHandle;

    public void ShowPopupUpdate()
    {
        ShowPopup(popupUpdatePrefab, ref popupUpdateHandle);
    }

    private void ShowPopup(Popup popupPrefab, ref Popup popupHandle)
    {
        // Unity's bool conversion treats a destroyed popup as missing, so it is recreated; the ref
        // parameter stores the new instance in the caller's field.
        if (!popupHandle)
        {
            popupHandle = Instantiate(popupPrefab, canvasToShow.transform);
            _cachePopups.Add(popupHandle);
        }
        lastOrderPopup++;
        var canvas = popupHandle.GetComponent<Canvas>();
        if (canvas)
        {
            canvas.sortingOrder = lastOrderPopup;
        }
    }

    public GameObject PopupHolder
    {
        get
        {
            if (_popup == null)
            {
                // Loads the "PopupHolder" prefab from Resources on first access; later accesses
                // reuse the same instance.
                _popup = Instantiate(Resources.Load<GameObject>("PopupHolder"));
            }
            return _popup;
        }
    }

    private Popup GetHighestOrderPopup(List<Popup> popups)
    {
        var order = -1;
        Popup result = null;
        for (int i = 0; i < popups.Count; i++)
        {
            // Because the test is >=, the last entry in the list wins among equal sort orders;
            // e.g. for orders 5, 5 the second popup is returned.
            if(popups[i].SortOrder >= order)
            {
                result = popups[i];
                order = popups[i].SortOrder;
            }
        }
        return result;
    }
    private void Cache()
    {
        // Rebuilds the cache from every Popup under the holder, active or not, except the one just
        // registered.
        _cachePopups = PopupHolder.transform.GetComponentsInChildren<Popup>().Where(p => p != _currentPopup).ToList();
    }

    // Set active one popup. If another popup is showing. That popup would be cached and active false.
    public void Register(Popup target, PopupMode mode = PopupMode.None)
    {
        _currentPopup = Instantiate(target, PopupHolder.transform);
        if (_currentPopup.ActiveOnAwake == true)
        {
            _currentPopup.gameObject.SetActive(true);
        }
        else
        {
            _currentPopup.gameObject.SetActive(false);
        }
        // Popups that start inactive return here, leaving other popups and the cache untouched;
        // None mode likewise only adds the popup.
        if (_currentPopup.ActiveOnAwake == false) return;
        if (mode == PopupMode.Single)
        {
            HideAllPopup();
            _cachePopups.Clear();
            _currentPopup.gameObject.SetActive(true);
            return;
        }
        if (mode == PopupMode.Additive)
        {
            this.Cache();
            HideAllPopup();
            _currentPopup.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Remove current popup. Display and active other popup (cached) in PopupHolder
    /// </summary>
    public void Return()
    {
        _currentPopup.gameObject.SetActive(false);
        if (_cachePopups.Count > 0)
        {
            _currentPopup = GetHighestOrderPopup(_cachePopups);
            _currentPopup.gameObject.SetActive(true);
            _cachePopups.Remove(_currentPopup);
        }
        else
        {
            _currentPopup = null;
        }
    }

    /// <summary>
    /// Disable all popup. Clear all popup cache.
    /// </summary>
    public void ReturnAll()
    {
        HideAllPopup();
        _currentPopup = null;
    }

    private void HideAllPopup()
    {
        if (PopupHolder.transform.childCount == 0)
        {
            return;
        }
        for (int i = 0; i < PopupHolder.transform.childCount; i++)
        {
            PopupHolder.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}

/*
 * Long-press selection for a world object. A press held for at least one second, off the UI, whose
 * ray hits this object broadcasts a deselect and then a select on the shared event hub. Every
 * enabled instance subscribes to those topics, so each one's actions run for any selected object
 * and receive it as data.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldSelect : MonoBehaviour
{
    private RaycastHit _hit;

    public Action<object> OnSelectAction { get;  set; }
    public Action<object> OnDeselectAction { get;  set; }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.AddEvent(EventName.ObjectSelected, OnSelected);
        Singleton<EventManager>.Instance.AddEvent(EventName.ObjectDeselected, OnDeselected);
    }

    private void OnDeselected(object data)
    {
        OnDeselectAction?.Invoke(data);
        ResetParams();
    }

    private void OnSelected(object data)
    {
        OnSelectAction?.Invoke(data);
    }


    /// <summary>
    /// These hold real-time seconds. _timePress is the length of the last completed press and is
    /// cleared only when the long-press check passes.
    /// </summary>
    private float _timePress;
    private float _timeStartPress;
    private float _timeEndPress;

    private void OnDisable() 
    {
        if (Singleton<EventManager>.Instance)
        {
            Singleton<EventManager>.Instance.RemoveEvent(EventName.ObjectSelected, OnSelected);
            Singleton<EventManager>.Instance.RemoveEvent(EventName.ObjectDeselected, OnDeselected);
        }
    }

    bool _isCalled;
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _timeStartPress = Time.realtimeSinceStartup;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _timeEndPress = Time.realtimeSinceStartup;
            _timePress = _timeEndPress - _timeStartPress;
        }
        // Example: down at 3.0 s and up at 4.2 s gives 1.2, which passes on the release frame. A
        // press of 0.8 fails, and that value stays until the next release.
        if ((!_isCalled && !EventSystem.current.IsPointerOverGameObject() && _timePress >= 1f))
        {
            _timePress = 0f;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
            {
                if (_hit.collider.gameObject == gameObject)
                {
                    // The deselect goes first so every listener clears _isCalled before the new
                    // selection is announced.
                    Singleton<EventManager>.Instance.Notify(EventName.ObjectDeselected, gameObject);
                    Singleton<EventManager>.Instance.Notify(EventName.ObjectSelected, gameObject);
                    _isCalled = true;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) && _isCalled && !EventSystem.current.IsPointerOverGameObject())
        {
            // While this object is selected, any new press off the UI announces a deselect, which
            // also resets _isCalled through ResetParams.
            Singleton<EventManager>.Instance.Notify(EventName.ObjectDeselected, gameObject);
        }
    }

    private void ResetParams()
    {
        _isCalled = false;
    }
}

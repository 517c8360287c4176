/*
 * Click selection for player avatars. When a press ray hits this avatar, it broadcasts a
 * player-selected event carrying its WorldPlayer. Every enabled instance subscribes, so each one's
 * select action runs on every click and receives the chosen player.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldSelectPlayer : MonoBehaviour
{
    private RaycastHit _hit;
    public Action<object> OnSelectAction { get;  set; }
    public Action<object> OnDeselectAction { get;  set; }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.AddEvent(EventName.PlayerSelected, OnSelected);
        Singleton<EventManager>.Instance.AddEvent(EventName.PlayerDeSelected, OnDeselected);
    }

    private void OnDisable() 
    {
        if (Singleton<EventManager>.Instance)
        {
            Singleton<EventManager>.Instance.RemoveEvent(EventName.PlayerSelected, OnSelected);
            Singleton<EventManager>.Instance.RemoveEvent(EventName.PlayerDeSelected, OnDeselected);
        }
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
    private float _timePress;
    private void Update()
    {
        // Clicking is turned off entirely while the config's key-code mode is on.
        if (Singleton<Config>.Instance.IsUseKeyCode) return;

        // Reacts only to a press made while the pointer is over an event-system object.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject())
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
            {
                var player = _hit.collider.gameObject.GetComponent<WorldPlayer>();
                // The hit collider must be this avatar's own and carry a WorldPlayer, so only the
                // instance under the pointer raises the event.
                if (player != null && _hit.collider.gameObject == gameObject)
                {
                    Singleton<EventManager>.Instance.Notify(EventName.PlayerSelected, player);
                    Debug.LogError("EDG JDOE CLICK");
                }
            }
            return;
        }
    }

    private void ResetParams()
    {
    }
}

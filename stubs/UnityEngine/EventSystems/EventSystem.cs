// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();
        private GameObject _selected;

        public static EventSystem current
        {
            get { return Systems.Count > 0 ? Systems[0] : null; }
            set
            {
                Systems.Remove(value);
                if (value != null) Systems.Insert(0, value);
            }
        }

        // Set by the host while its pointer is over a UI object (no UI hit-testing here).
        public static bool PointerOverGameObject { get; set; }

        public GameObject currentSelectedGameObject => _selected;

        public bool IsPointerOverGameObject() => PointerOverGameObject;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (ReferenceEquals(_selected, selected)) return;
            var data = new BaseEventData(this);
            var previous = _selected;
            _selected = selected;
            // Only a Selectable on each object is told of the change; Unity sends deselect and
            // select events to every handler on both objects.
            var old = previous != null ? previous.GetComponent<Selectable>() : null;
            if (old != null) old.OnDeselect(data);
            var now = selected != null ? selected.GetComponent<Selectable>() : null;
            if (now != null) now.OnSelect(data);
        }

        private void OnEnable()
        {
            if (!Systems.Contains(this)) Systems.Add(this);
        }

        private void OnDisable()
        {
            Systems.Remove(this);
        }
    }
}

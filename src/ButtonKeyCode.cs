/*
 * Wraps a Button so its click handler is managed through OnClick. Each assignment, including +=,
 * removes the previously registered delegate from the Button and adds the new one, so only one
 * combined delegate stays registered.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonKeyCode : MonoBehaviour
{
    [SerializeField] private TMP_Text txtDes;
    [SerializeField] private Text txtNotify;
    [SerializeField] private Transform notify;

    private Button _btn;
    private UnityEngine.Events.UnityAction _onClick;

    public UnityEngine.Events.UnityAction OnClick {
        get { return _onClick; }
        set {
            _btn = GetComponent<Button> ();
            if (_onClick != null) _btn.onClick.RemoveListener (_onClick);
            _onClick = value;
            _btn.onClick.AddListener (_onClick);
        }
    }

    private void Start()
    {
    }
}

/*
 * Generic confirm dialog that shows a gold amount. Accept runs a callback supplied through
 * SetHandle and then hides the dialog; cancel hides it without running the callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmHandle : MonoBehaviour
{
    public delegate void Handle();

    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private Button acceptBtn;
    [SerializeField]
    private TMP_Text goldtx;

    private Handle handle;

    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);
        acceptBtn?.onClick.AddListener(Accept);

    }

    void OnEnable()
    {
        // Accept is preselected on each enable, so a plain Return confirms by default.
        acceptBtn?.Select();
    }

    public void SetHandle(Handle handl)
    {
        handle = handl;
    }
    void Cancel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs a callback from SetHandle beforehand. The callback runs first, and the dialog is
    /// deactivated afterwards.
    /// </summary>
    void Accept()
    {
        handle.Invoke();
        gameObject.SetActive(false);
    }

    public void SetContent(int gold)
    {
        goldtx.text = gold.ToString();
    }

    void Update()
    {
        // Return triggers accept through onClick, so it reaches the same Accept listener as a
        // click.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            acceptBtn?.onClick.Invoke();
        }
    }
}

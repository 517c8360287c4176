/*
 * Purchase confirmation popup. A caller fills in the cost and message text and supplies a
 * callback. Accepting runs that callback and then hides the popup; cancelling only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyBookConfirm: MonoBehaviour
{
    public delegate void Handle();

    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private Button acceptBtn;
    [SerializeField]
    private TMP_Text goldtx;
    [SerializeField]
    private TMP_Text contents;
    
    private Handle handle;

    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);
        acceptBtn?.onClick.AddListener(Accept);
        
    }
    
    void OnEnable()
    {
        // Selecting accept on every enable means keyboard or controller navigation starts on that
        // button.
        acceptBtn?.Select();
    }
    void Cancel()
    {

        gameObject.SetActive(false);
    }

    /// <summary>
    /// SetHandle must be called before this runs, because the callback is invoked before the popup
    /// deactivates itself.
    /// </summary>
    void Accept()
    {

        handle.Invoke();
        gameObject.SetActive(false);
    }

    public void SetHandle(Handle handl)
    {
        handle = handl;
    }

    public void SetCost(int gold)
    {
        goldtx.text = gold.ToString();
    }

    public void SetContents(string content)
    {
        contents.text = content;
    }

    void Update()
    {
        // Pressing Z invokes the accept button's onClick, so it runs the same Accept listener as a
        // click. This only happens while the popup is active and Update is running.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            acceptBtn?.onClick.Invoke();
        }
    }
}

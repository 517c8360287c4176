/*
 * Dismiss-only popup that shows a gold amount and a message, with a single cancel button that
 * hides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanNotBuyBook: MonoBehaviour
{
    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private TMP_Text gold;
    [SerializeField]
    private TMP_Text contents;
    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);

    }

    void OnEnable()
    {
        // The cancel button is selected on enable so keyboard focus lands on it.
        cancelBtn?.Select();
    }
    void Cancel()
    {

        gameObject.SetActive(false);
    }

    public void SetGold(int gol)
    {
        gold.text = gol.ToString();
    }

    public void SetContents(string content)
    {
        contents.text = content;
    }


    void Update()
    {
        // Return fires the cancel button's onClick, giving the keyboard the same dismissal as a
        // click.
        if(Input.GetKeyDown(KeyCode.Return))
        {
            cancelBtn?.onClick.Invoke();
        }
    }
}

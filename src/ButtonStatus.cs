/*
 * Switches a button between a selected look and an unselected look. SetOn shows a marker object,
 * swaps in spriteOn and applies the active font settings to the label, and SetOff restores the
 * defaults. A click first asks the shared ButtonStatusControl, when one is set, to turn every
 * registered button off, then turns this one on, so the group acts like radio buttons. Any visual
 * part whose reference is unset is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonStatus : MonoBehaviour
{
    [SerializeField]
    private Font defaultFont;
    [SerializeField]
    private Font activeFont;
    [SerializeField]
    private int defaultFontSize = 30;
    [SerializeField]
    private int activeFontSize = 36;
    [SerializeField]
    private FontStyle defaultFontStyle;
    [SerializeField]
    private FontStyle activeFontStyle = FontStyle.Bold;
    [SerializeField]
    private Sprite spriteOn;
    [SerializeField]
    private Sprite spriteOff;
    [SerializeField]
    private Text name;
    [SerializeField]
    private GameObject SelectMonitor;
    [SerializeField]
    private ColorBasic colorOn;
    [SerializeField]
    private ColorBasic colorOff;
    [SerializeField]
    private ButtonStatusControl buttonStatusControl;

    /// <summary>
    /// Lookup from ColorBasic values to concrete colours; WEAK_BLUE is given directly as RGBA
    /// components in the 0–1 range.
    /// </summary>
    private Dictionary<ColorBasic, Color> ColorDictionary = new Dictionary<ColorBasic, Color>()
    {
        { ColorBasic.YELLOW, Color.yellow},      
        { ColorBasic.WHITE, Color.white},
        { ColorBasic.BLUE, Color.blue},
        { ColorBasic.WEAK_BLUE, new Color(0.012f, 0.675f,1,1)},
    };

    private Image image;

    /// <summary>
    /// The click listener is attached only when a Button is present, so without one this component
    /// changes state only when SetOn or SetOff is called on it.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();
        Button button = GetComponent<Button>();
        if (button)
        {
            button.onClick.AddListener(ClickHandle);
        }
    }

    private void ClickHandle()
    {
        // Turning the group off before SetOn matters: if this button is in the group's list, the
        // reverse order would leave it off.
        if(buttonStatusControl)
        {
            buttonStatusControl.SetOffAll();
        }
        SetOn();
    }

    public void SetOn()
    {
        if (SelectMonitor != null)
        {
            SelectMonitor.SetActive(true);
        }
        if (spriteOn != null)
        {
            image.sprite = spriteOn;
        }
        if (name != null)
        {
            name.font = activeFont;
            name.fontStyle = activeFontStyle;
            name.fontSize = activeFontSize;
        }       
    }   

    public void SetOff()
    {
        if (SelectMonitor != null)
        {
            SelectMonitor.SetActive(false);
        }
        if (spriteOff != null)
        {
            image.sprite = spriteOff;
        }
        if (name != null)
        {
            name.font = defaultFont;
            name.fontStyle = defaultFontStyle;
            name.fontSize = defaultFontSize;
        }
    }

    public void SetButtonStatusControl(ButtonStatusControl btnSttCtr)
    {
        buttonStatusControl = btnSttCtr;
    }
}

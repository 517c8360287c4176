/*
 * Scales the book contents between 80 % and 200 %. The scale can change through the mouse wheel,
 * the zoom buttons, or a percentage typed into the input field and confirmed with Return. The
 * field always shows the resulting percentage.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Zoom : MonoBehaviour
{
    [SerializeField]
    private GameObject bookContents;
    [SerializeField]
    private InputField scaleMonitor;
    private float scaleValue = 1f;
    /// <summary>
    /// The wheel delta is multiplied by this amount and by the frame time. A delta of 0.1 at 0.016
    /// s adds 0.128 to the scale.
    /// </summary>
    private const float scaleChangeAmount = 80f;
    private const float minScaleValue = 0.8f;
    private const float maxScaleValue = 2.0f;

    [SerializeField]
    private Button zoomInBtn;

    [SerializeField]
    private Button zoomOutBtn;

    void Awake()
    {
        zoomInBtn.onClick.AddListener(ZoomInClick);
        zoomOutBtn.onClick.AddListener(ZoomOutClick);
    }
    void OnEnable()
    {
        // Each time the view is enabled, it starts back at 100 %.
        scaleValue = 1f;
        ZoomHandle();
    }
    void Update()
    {
        if(Input.GetAxisRaw("Mouse ScrollWheel") != 0)
        {
            UpdateScaleValue();
            ZoomHandle();
        }

        // Return applies the typed number only when it parses as a float.
        if(Input.GetKeyDown(KeyCode.Return) && float.TryParse(scaleMonitor.text,out float a ))
        {
            // The typed value is a percentage: 150 becomes 1.5, and 300 is clamped to 2.0.
            scaleValue = a/ 100f;

            scaleValue = Mathf.Clamp(scaleValue, minScaleValue, maxScaleValue);
            ZoomHandle();
        }
    }

    private void ZoomInClick()
    {
        // Each click moves the scale by 10 percentage points, within the same limits as the other
        // inputs.
        scaleValue += 0.1f;
        scaleValue = Mathf.Clamp(scaleValue, minScaleValue, maxScaleValue);
        ZoomHandle();
    }
    private void ZoomOutClick()
    {
        scaleValue -= 0.1f;
        scaleValue = Mathf.Clamp(scaleValue, minScaleValue, maxScaleValue);
        ZoomHandle();
    }

    private void ZoomHandle()
    {
        // The same factor goes on all three axes, so the content keeps its proportions.
        bookContents.transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
        // The percentage is rounded for display, so a scale of 1.128 shows as "113 %".
        scaleMonitor.text = Mathf.Round(scaleValue * 100).ToString() +" %";
    }

    private void UpdateScaleValue()
    {
        scaleValue += Input.GetAxisRaw("Mouse ScrollWheel") * scaleChangeAmount * Time.deltaTime;
        scaleValue = Mathf.Clamp(scaleValue, minScaleValue, maxScaleValue);
    }
}

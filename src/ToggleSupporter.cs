/*
 * Keeps an Image's sprite matched to the Toggle on this object; RequireComponent ensures
 * GetComponent in Start finds one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleSupporter : MonoBehaviour
{
    [SerializeField] private Image toggleImage;

    [Header("Sprites Asset")]
    [SerializeField] private Sprite IsOnImage;
    [SerializeField] private Sprite IsOffImage;

    Toggle toggle;

    void Start()
    {
        toggle = GetComponent<Toggle>();

        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    /// <summary>
    /// Only changes made after Start update the sprite; the toggle's initial isOn value is not
    /// applied here. A missing image is ignored.
    /// </summary>
    private void OnToggleValueChanged(bool valueChanged)
    {
        if (toggleImage != null)
        {
            toggleImage.sprite = valueChanged ? IsOnImage : IsOffImage;
        }
    }
}

/*
 * Drives a Slider and optional TMP text from a current/max pair. Initialize sets both values and
 * the format and redraws at once. SetValue either jumps to the new value or, with hasAnimation,
 * runs a coroutine that steps the bar each frame and then snaps to the target.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class CounterSlider : MonoBehaviour
{
    [SerializeField] private Slider slider;

    private float maxValue;
    private float currentValue;
    private string displayFormat;
    
    [SerializeField] private bool hasText;
    [ShowIf("hasText", true)]
    [SerializeField] private TMP_Text counterText;
    
    [SerializeField] private bool hasAnimation;
    [ShowIf("hasAnimation", true)]
    [SerializeField] private float stepFerFrame = 0.1f;
    private Coroutine animationRoutine;
    
    
    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        this.currentValue = currentValue;
        this.maxValue = maxValue;
        this.displayFormat = displayFormat;
        UpdateCounterText();
        UpdateSlider();
    }
    
    public void SetValue(float targetValue)
    {
        if (hasAnimation)
        {
            // Stopping the running routine keeps two coroutines from stepping the same value.
            if (animationRoutine != null) StopCoroutine(animationRoutine);
            animationRoutine = StartCoroutine(IEAnimateToTarget(targetValue));
            return;
        }
        
        this.currentValue = targetValue;
        UpdateCounterText();
        UpdateSlider();
    }
    
    private IEnumerator IEAnimateToTarget(float targetValue)
    {
        // The target is set only long enough to draw the text, so the label shows the final number
        // while the bar still starts from the old value.
        var startValue = currentValue;
        currentValue = targetValue;
        UpdateCounterText();
        currentValue = startValue;

        do
        {
            yield return null;
            currentValue += stepFerFrame;
            UpdateSlider();
        } while (currentValue <= targetValue);
        
        currentValue = targetValue;
        UpdateSlider();
        UpdateCounterText();
    }
    
    private void UpdateCounterText()
    {
        if (!hasText) return;
        counterText.text = string.Format(displayFormat, currentValue, maxValue);
    }
    
    private void UpdateSlider()
    {
        // Example: current 30 and max 120 give 0.25.
        slider.value = (currentValue / maxValue);
    }
}

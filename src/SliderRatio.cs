/*
 * Fills a UI Slider from a current value over a maximum, optionally animating toward a target and
 * writing a counter text. Initialize must run first because it sets the maximum and the format
 * used by every later update. Setting CurrentValue is the one path that refreshes both the text
 * and the bar, and the animation coroutine goes through it every frame.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.UI;

public class SliderRatio : MonoBehaviour
{
    [Header("SliderRatio")]
    [SerializeField] protected Slider slider;
    [SerializeField] bool hasText;
    [SerializeField, ShowIf("hasText", true)] TMP_Text counterText;
    [SerializeField] bool hasAnimation;
    [SerializeField, ShowIf("hasAnimation", true)] float stepFerFrame = 0.1f;

    protected float maxValue;
    protected float _currentValue;
    protected float targetValue;
    protected string displayFormat;
    protected float CurrentValue
    {
        get => _currentValue;
        set
        {
            _currentValue = value;
            UpdateCounterText();
            UpdateSlider();
        }
    }
    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        this.displayFormat = displayFormat;
        this.maxValue = maxValue;
        // The target starts equal to the current value so the counter text, which shows the
        // target, is correct from the start.
        this.targetValue = currentValue;
        CurrentValue = currentValue;
    }

    public virtual void SetTargetValue(float targetValue)
    {
        this.targetValue = targetValue;

        if (!hasAnimation)
        {
            CurrentValue = targetValue;
            return;
        }

        // Stopping first leaves only one animation running when a new target arrives
        // mid-animation.
        StopAllCoroutines();
        StartCoroutine(IEUpdateAnimationSlider());
    }

    IEnumerator IEUpdateAnimationSlider()
    {
        while (true)
        {
            // Ends once the value is within 0.01 of the target; the value is left there rather
            // than snapped.
            if (Mathf.Abs(CurrentValue - targetValue) < 0.01f)
            {
                break;
            }

            // Each frame covers a fraction stepFerFrame * deltaTime of the remaining gap, so
            // motion slows near the end; with 0.1 at 60 fps that is about 0.17% of the gap per
            // frame.
            CurrentValue = Mathf.Lerp(CurrentValue, targetValue, stepFerFrame * Time.deltaTime);

            yield return null;
        }
    }

    protected void UpdateCounterText()
    {
        if (!hasText)
        {
            return;
        }
        // Shows the target rather than the animated value, so the text jumps straight to the final
        // number; for example, "{0}/{1}" with target 7 and max 10 gives "7/10".
        counterText.text = string.Format(displayFormat, targetValue, maxValue);
    }

    private void UpdateSlider()
    {
        // Normalised by maxValue, which matches a slider range of 0 to 1.
        slider.value = _currentValue / maxValue;
    }
}

/*
 * Fills an image in proportion to the current value over the max value and can print the target
 * and max as formatted money text. Initialize sets both values at once. SetTargetValue either
 * jumps to the target or, with animation on, restarts a coroutine that eases the current value
 * toward the target each frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ImageSlider : MonoBehaviour
{
    [Header("ImageSlider")]
    [SerializeField]
    private Image imgFill;

    [SerializeField]
    private bool hasText = false;
    [ShowIf(nameof(hasText), true)]
    [SerializeField]
    private TMP_Text counterText;

    [SerializeField]
    private bool hasAnimation = false;
    [ShowIf(nameof(hasAnimation), true)]
    [SerializeField]
    private float stepFerFrame = 0.1f;

    protected float maxValue;
    protected float _currentValue;
    protected float targetValue;

    protected float CurrentValue
    {
        get
        {
            return _currentValue;
        }
        set
        {
            _currentValue = value;
            UpdateCounterText();
            UpdateSlider();
        }
    }

    protected string displayFormat;
    public void Initialize(float currentValue, float maxValue,string displayFormat = "{0}/{1}")
    {
        this.displayFormat = displayFormat;
        this.maxValue = maxValue;

        this.targetValue = currentValue;
        this.CurrentValue = currentValue;
    }

    public virtual void SetTargetValue(float targetValue)
    {
        this.targetValue = targetValue;

        if (!hasAnimation)
        {
            this.CurrentValue = targetValue;
            return;
        }

        StopAllCoroutines();
        StartCoroutine(IEUpdateAnimationSlider());
    }

    System.Collections.IEnumerator IEUpdateAnimationSlider()
    {
        while (true)
        {
            // Lerp by stepFerFrame * deltaTime closes a fixed fraction of the gap each frame: at
            // 0.1 and 60 fps that is about 0.17 percent, so the bar slides slowly and stops within
            // 0.01 of the target.
            if (Mathf.Abs(this.CurrentValue - this.targetValue) < 0.01f) break;
            this.CurrentValue = Mathf.Lerp(this.CurrentValue, this.targetValue, this.stepFerFrame * Time.deltaTime);
            yield return null;
        }
    }

    protected void UpdateCounterText()
    {
        if (!hasText) return;
        // The text shows the target rather than the animated value, so the numbers change at once
        // while the bar catches up.
        this.counterText.text = string.Format(displayFormat, Utils.ConvertMoneyToString((long)this.targetValue), Utils.ConvertMoneyToString((long)this.maxValue));
    }

    private void UpdateSlider()
    {
        this.imgFill.fillAmount = this._currentValue / this.maxValue;
    }
}

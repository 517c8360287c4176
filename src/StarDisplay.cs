/*
 * Shows a star rating by toggling pairs of images: setting CurrentStars clamps the value and turns
 * on the first N "on" stars and the "off" stars for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarDisplay : MonoBehaviour
{
    [SerializeField] Image[] onStarImages;
    [SerializeField] Image[] offStarImages;
    /// <summary>
    /// offStarImages is indexed with the same i, so it needs at least this many entries.
    /// </summary>
    private int maxStars => onStarImages.Length;

    private int _currentStars = 0;

    public int CurrentStars
    {
        get => _currentStars;
        set
        {
            // For example, with 5 images, 7 becomes 5 and -1 becomes 0.
            _currentStars = Mathf.Clamp(value, 0, maxStars);

            for (int i = 0; i < onStarImages.Length; i++)
            {
                if (i < _currentStars)
                {
                    // Fill star
                    onStarImages[i].gameObject.SetActive(true);
                    offStarImages[i].gameObject.SetActive(false);
                }
                else
                {
                    // Empty star
                    onStarImages[i].gameObject.SetActive(false);
                    offStarImages[i].gameObject.SetActive(true);
                }
            }
        }
    }
}

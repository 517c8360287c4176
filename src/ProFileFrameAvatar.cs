/*
 * One selectable frame button. SetSprite stores its wing and banner sprites and its index, and a
 * click passes them to the profile UI to change the player's frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
public class ProFileFrameAvatar : MonoBehaviour
{
    [SerializeField] Button button;
    [SerializeField] Image btnImg;
    [SerializeField] Image wings;
    [SerializeField] Image lvlBanner;

    [SerializeField] ListImgFrame imageFrames;
    int indexFrame;

 
    void Start()
    {
        button.onClick.AddListener(OnClickFrame);
    }

    void OnClickFrame()
    {
        UIProfile.Instance.ChangeFrame(wings.sprite, lvlBanner.sprite, indexFrame);
    }

    internal void SetSprite(Sprite wing, Sprite banner, int i)
    {
        wings.sprite = wing;
        lvlBanner.sprite = banner;
        indexFrame = i;
    }
}

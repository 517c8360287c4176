/*
 * Fills the avatar-frame popup with one button for each frame the player's level unlocks. Init
 * gets the count from the configured user level and destroys the buttons it made before. It then
 * instantiates new ones and gives each the wing and banner sprites at the same index in the two
 * image lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class PopupFrame : MonoBehaviour
{
    List<ProFileFrameAvatar> _listFrame = new List<ProFileFrameAvatar>();
    [SerializeField] ProFileFrameAvatar frame;
    [SerializeField] Transform content;
    [SerializeField] Image background;
    [SerializeField] ListImgFrame imageFrames;
    int _frameNum;


    public void Init()
    {
        ProcessApiData();
        if(_listFrame.Count > 0)
        {
            foreach(ProFileFrameAvatar pff in _listFrame)
            {
                // Only buttons tracked in the list are removed, so other children of content
                // remain.
                Destroy(pff.gameObject);
            }
            _listFrame.Clear();
        }
        for(int i=0;i<_frameNum;i++)
        {
            ProFileFrameAvatar pff = Instantiate(frame, content);
            // Both sprite lists need at least as many entries as the frame count.
            pff.SetSprite(imageFrames.ImgFrames[0].img[i], imageFrames.ImgFrames[1].img[i], i);
            _listFrame.Add(pff);
        }
    }

    void ProcessApiData()
    {
        // Each later check overrides the earlier ones. Level 0 gives 1 frame, 10 gives 2, 11 gives
        // 3, and so on up to 11 frames at level 71; for example, level 30 passes 26 and gets 5. A
        // negative level sets nothing, so the previous count stays.
        int playerLevel = Singleton<Config>.Instance.UserInfo.level;
        if(playerLevel >= 0)
        {
            _frameNum = 1;
        }

        if (playerLevel >= 10)
        {
            _frameNum = 2;
        }

        if (playerLevel >= 11)
        {
            _frameNum = 3;
        }

        if (playerLevel >= 25)
        {
            _frameNum = 4;
        }

        if (playerLevel >= 26)
        {
            _frameNum = 5;
        }

        if (playerLevel >= 35)
        {
            _frameNum = 6;
        }

        if (playerLevel >= 36)
        {
            _frameNum = 7;
        }

        if (playerLevel >= 50)
        {
            _frameNum = 8;
        }

        if (playerLevel >= 51)
        {
            _frameNum = 9;
        }

        if (playerLevel >= 70)
        {
            _frameNum = 10;
        }

        if (playerLevel >= 71)
        {
            _frameNum = 11;
        }
    }

    void SetData()
    {
        for(int i=0;i<_listFrame.Count;i++)
        {
            _listFrame[i].SetSprite(imageFrames.ImgFrames[0].img[i], imageFrames.ImgFrames[1].img[i], i);
        }
    }
}

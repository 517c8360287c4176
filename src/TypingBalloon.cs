using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TypingBalloon : MonoBehaviour
{
    #region Inspector

    [SerializeField] private Image balloonAvatar;
    [SerializeField] private TextMeshProUGUI txtContent;
    [SerializeField] private List<Sprite> sprAvatars;

    #endregion
    
    #region Multi Balloon

    [Header("Multi Balloon")] [SerializeField] private GameObject objBoard;
    [SerializeField] private List<BalloonHolder> listBalloonHolder;

    #endregion

    #region Inspector Để hiển thị và chứa các biến

    private int _numberBalloon;
    private BalloonHolder _balloonHolder;

    #endregion

    private void Start()
    {
        LoadRandomAvatar();
    }

    void LoadRandomAvatar()
    {
        if (balloonAvatar == null)
        {
            return;
        }
        
        balloonAvatar.sprite = sprAvatars[Random.Range(0, sprAvatars.Count)];
    }
    
    #region MULTI

    public void Init(int number)
    {
        _numberBalloon = number;
        HideAllBalloon();
        ShowNumberBalloon();
    }

    /// <summary>
    /// Trả về độ cao nơi bắn tên
    /// </summary>
    /// <returns></returns>
    public Transform GetTransShoot(int indexBalloon, int numberPlayer)
    {
        _balloonHolder = listBalloonHolder[numberPlayer];
        return _balloonHolder.GetSubBalloon(indexBalloon).ShootPos;
    }

    /// <summary>
    /// Show the balloon holder matching the current number of balloons.
    /// </summary>
    private void ShowNumberBalloon()
    {
        if (_numberBalloon < 0 || _numberBalloon >= listBalloonHolder.Count)
        {
            Debug.LogError("Bug out of range: " + _numberBalloon + ";" + listBalloonHolder.Count);
            return;
        }

        listBalloonHolder[_numberBalloon].gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Ẩn con số bóng bay đi, ko hiện nữa
    /// </summary>
    /// <param name="indexBalloon"></param>
    public void HideNumberBalloon(int indexBalloon)
    {
        _balloonHolder.GetSubBalloon(indexBalloon).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Ẩn bảng đi, chỉ còn bóng bay
    /// </summary>
    public void HideImageBoard()
    {
        objBoard.SetActive(false);
    }

    /// <summary>
    /// Ẩn toàn bộ số của balloon đi
    /// </summary>
    private void HideAllBalloon()
    {
        foreach (var balloonHolder in listBalloonHolder)
        {
            balloonHolder.gameObject.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// Set text content in balloon.
    /// </summary>
    public void SetText(string balloonText)
    {
        txtContent.text = balloonText;
        Canvas.ForceUpdateCanvases();
    }
}

/*
 * Fills a chat message cell in an enhanced scroller. SetData stores the owning chat and the
 * message data, then sets the avatar, name, text colour, background, star and a relative
 * timestamp. The timestamp is refreshed by a coroutine that is restarted on every SetData.
 * Clicking the info button passes the cell's data back to the owning chat.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Brirovel.ClientSocket;
using Brirovel.Common.Enum;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using DuckHttp.Controller;

public class UIChatCellView : EnhancedScrollerCellView
{
    [SerializeField]
    TMP_Text txtContent;

    [SerializeField]
    TMP_Text txtDisplayName;

    [SerializeField]
    Text txtNumberHeart;

    [SerializeField]
    Text txtTime;

    [SerializeField]
    RectTransform contentRect;

    [SerializeField]
    RectOffset contentBuffer;

    [SerializeField]
    Image imgLoading;

    [SerializeField]
    Image imgDone;

    [SerializeField]
    Button buttonShowInfo;

    [SerializeField]
    Button buttonHeart;

    [SerializeField]
    Image imgBg;

    [SerializeField]
    Sprite sprMine;

    [SerializeField]
    Sprite[] sprBgs;

    [SerializeField]
    AvatarDisplay avatar;

    [SerializeField]
    Image imgStar;

    private UIChat _chat;
    private UIChatItemData _data;
    private IEnumerator _waitResetTxtTime;

    public TMP_Text TxtContent
    {
        get
        {
            return txtContent;
        }
    }

    public RectTransform ContentRect
    {
        get
        {
            return contentRect;
        }
    }

    public RectOffset ContentBuffer
    {
        get
        {
            return contentBuffer;
        }
    }

    void Start()
    {
        // The null-conditional skips wiring when no info button is assigned.
        buttonShowInfo?.onClick.AddListener(ShowInfo);
    }

    private void ShowInfo()
    {
        _chat.showUserInfo(_data);
    }

    public void SetData(UIChat chat, UIChatItemData data, bool isMine)
    {
        _chat = chat;
        _data = data;
        SetAvatar();
        // Names of other senders are upper-cased; the local user is always labelled "Me".
        txtDisplayName.text = isMine ? "Me" : data.userData.Sender.ToUpper();
        txtContent.text = data.content;
        txtContent.color = isMine ? Color.white : Color.black;
        SetBgImage(isMine);
        SetDisplayStar(isMine);
        // Cells are reused, so the previous message's timer is stopped first; otherwise several
        // loops would keep writing different times into txtTime.
        if (_waitResetTxtTime != null)
        {
            StopCoroutine(_waitResetTxtTime);
        }
        _waitResetTxtTime = WaitToReloadTxtTime(60, _data.userData.TimeSend);
        StartCoroutine(_waitResetTxtTime);
    }

    /// <summary>
    /// Writes the timestamp immediately, then rewrites it each time the loop resumes, until the
    /// coroutine is stopped.
    /// </summary>
    private IEnumerator WaitToReloadTxtTime(float time, DateTime dateTime)
    {
        txtTime.text = GetTime(dateTime);
        while (true)
        {
            yield return time;
            txtTime.text = GetTime(dateTime);
        }
    }

    private string GetTime(DateTime dateTime)
    {
        // Converts the stored time to local time before subtracting it from DateTime.Now.
        // Examples: under a minute gives "Vừa xong", 45 minutes gives "45 phút trước", 90 minutes
        // gives TotalHours 1.5 and so "1 giờ trước", and a day or more falls through to the full
        // date.
        dateTime = TimeZone.CurrentTimeZone.ToLocalTime(dateTime);
        TimeSpan timeStamp = DateTime.Now - dateTime;
        if (timeStamp.TotalMinutes < 1)
        {
            return "Vừa xong";
        }
        if (timeStamp.TotalHours < 1)
        {
            int minutes = (int)timeStamp.TotalMinutes;
            return minutes.ToString() + " phút trước";
        }
        if (timeStamp.TotalDays < 1)
        {
            int hours = (int)timeStamp.TotalHours;
            return hours.ToString() + " giờ trước";
        }
        return GetTimeDefault(dateTime);
    }

    private string GetTimeDefault(DateTime dateTime)
    {
        string date = dateTime.ToString("dd/MM/yyyy");
        string time = dateTime.ToString("HH:mm");
        // Produces "HH:mm <weekday>,dd/MM/yyyy", with the weekday label taken from GetDayOfWeek.
        return $"{time} {GetDayOfWeek(dateTime)},{date}";
    }

    private string GetDayOfWeek(DateTime dateTime, string before = "Thứ")
    {
        // Monday through Saturday become the prefix followed by 2 to 7, so Friday gives "Thứ 6";
        // Sunday uses its own label without the prefix.
        switch (dateTime.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return before + " " + 2.ToString();
            case DayOfWeek.Tuesday:
                return before + " " + 3.ToString();
            case DayOfWeek.Wednesday:
                return before + " " + 4.ToString();
            case DayOfWeek.Thursday:
                return before + " " + 5.ToString();
            case DayOfWeek.Friday:
                return before + " " + 6.ToString();
            case DayOfWeek.Saturday:
                return before + " " + 7.ToString();
            case DayOfWeek.Sunday:
                return "Chủ nhật";
            default:
                return "";
        }
    }

    private void SetDisplayStar(bool isMine)
    {
        if (isMine)
        {
            // Only the local user's cells change the star, showing it when cellSize exceeds 250;
            // for other senders a reused cell keeps its previous star state.
            imgStar.gameObject.SetActive(_data.cellSize > 250);
        }
    }

    private void SetAvatar()
    {
        // The local user's avatar is initialised with empty strings and level 0, while other
        // senders use their fittings, name and level from the received message.
        if (_data.cellType == UIChatItemData.CellType.MyText)
        {
            avatar.Initialized(true, "", "", "", 0);
        }
        else
        {
            avatar.Initialized(false, _data.userData.Fittings[BodyPositionEnum.HEAD], _data.userData.Fittings[BodyPositionEnum.UPPER_BODY],
                               _data.userData.Sender, _data.userData.UserSendLevel);
        }
    }

    private void SetBgImage(bool isMine)
    {
        if (isMine)
        {
            imgBg.sprite = sprMine;
        }
        else
        {
            // Level bands choose the sprite: up to 10 uses 0, 11–25 uses 1, 26–35 uses 2, 36–50
            // uses 3, 51–70 uses 4 and above 70 uses 5. For example, level 30 uses sprBgs[2], so
            // sprBgs needs six entries.
            if (_data.userData.UserSendLevel <= 10)
            {
                imgBg.sprite = sprBgs[0];
            }
            else if (_data.userData.UserSendLevel <= 25)
            {
                imgBg.sprite = sprBgs[1];
            }
            else if (_data.userData.UserSendLevel <= 35)
            {
                imgBg.sprite = sprBgs[2];
            }
            else if (_data.userData.UserSendLevel <= 50)
            {
                imgBg.sprite = sprBgs[3];
            }
            else if (_data.userData.UserSendLevel <= 70)
            {
                imgBg.sprite = sprBgs[4];
            }
            else
            {
                imgBg.sprite = sprBgs[5];
            }
        }
    }

    public void ShowLoading()
    {
    }

    public void ShowDone()
    {
    }
}

/*
 * Lights a key up as correct, wrong or neither by switching two overlay objects on and off, and
 * can blink the wrong overlay on timers scheduled with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Keycap : MonoBehaviour
{
    [SerializeField]
    private string m_keyCapMain;
    [SerializeField]
    private string m_keyCapSub;
    [SerializeField]
    private GameObject m_correctColor;
    [SerializeField]
    private GameObject m_wrongColor;

    public void SetCorrectColor()
    {
        m_wrongColor.SetActive(false);
        m_correctColor.SetActive(true);
    }

    public void SetWrongColor()
    {
        m_correctColor.SetActive(false);
        m_wrongColor.SetActive(true);
    }

    public void SetNormalColor()
    {
        m_wrongColor.SetActive(false);
        m_correctColor.SetActive(false);
    }

    /// <summary>
    /// Schedules three calls at once, each timed from this moment: wrong now, normal at 0.5 s,
    /// wrong at 1.0 s and normal at 1.5 s, so the key blinks twice and ends plain.
    /// </summary>
    public void SetWrongBlingBling()
    {
        SetWrongColor();

        DOVirtual.DelayedCall(0.5f, () =>
        {
            SetNormalColor();
        });

        DOVirtual.DelayedCall(1.0f, () =>
        {
            SetWrongColor();
        });

        DOVirtual.DelayedCall(1.5f, () =>
        {
            SetNormalColor();
        });
    }

    public string KeyCapMain
    {
        get
        {
            return m_keyCapMain;
        }
    }

    public string KeyCapSub
    {
        get
        {
            return m_keyCapSub;
        }
    }
}

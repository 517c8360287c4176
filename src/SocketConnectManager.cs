/*
 * Shows a connection status label from the ShowDisconnect resource, created on first use under
 * this singleton. Show must run before SetStatus, because only the _status getter fills
 * _txtStatus.
 */
using TMPro;
using UnityEngine;

public class SocketConnectManager : Singleton<SocketConnectManager>
{
    public const string CONNECT = "Connected";
    public const string DISCONNECT = "Disconnected";
    private GameObject _status
    {
        get
        {
            if(_tmp == null)
            {
                _tmp = Instantiate(Resources.Load<GameObject>("ShowDisconnect"), transform);
                _txtStatus = _tmp.GetComponentInChildren<TextMeshProUGUI>();
            }
            return _tmp;
        }
    }
    private GameObject _tmp;
    private TextMeshProUGUI _txtStatus;

    public void Show()
    {
        _status.SetActive(true);
        // Each Show resets the label to the CONNECT text.
        _txtStatus.text = CONNECT;
    }

    public void SetStatus(string text)
    {
        _txtStatus.text = text;
    }
}

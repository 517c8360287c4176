/*
 * The auto button toggles a settings popup. OK parses the start, end and shot-percent fields as
 * integers and writes them, along with the predicate text, into TypingConfig's static settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class TypingAuto : MonoBehaviour
{
    #region Inspector

    [SerializeField] private Button btnAuto;
    [SerializeField] private GameObject autoPopup;
    [SerializeField] private Button btnOk;
    [SerializeField] private InputField ipfRandomStart;
    [SerializeField] private InputField ipfRandomEnd;
    [SerializeField] private InputField ipfPredicate;
    [SerializeField] private InputField ipfShotPercent;

    #endregion

    #region Inspector Để hiển thị và chứa các biến

    private bool _isShow;
    
    #endregion

    private void Start()
    {
        autoPopup.SetActive(false);
        btnAuto.onClick.AddListener(OnClickAuto);
        btnOk.onClick.AddListener(OnClickOk);
    }

    private void OnClickOk()
    {
        int timeStart, timeEnd, shotPercent;
        // Because of short-circuiting, nothing is written unless all three fields parse, and the
        // popup then stays open.
        if (!int.TryParse(ipfRandomStart.text, out timeStart) ||
            !int.TryParse(ipfRandomEnd.text, out timeEnd) ||
            !int.TryParse(ipfShotPercent.text, out shotPercent))
            return;
        TypingConfig.TIME_START = timeStart;
        TypingConfig.TIME_END = timeEnd;
        TypingConfig.PRE_NAME =  ipfPredicate.text;
        TypingConfig.SHOT_PERCENT = shotPercent;
        
        autoPopup.SetActive(false);
        // Resetting the flag means the next auto click opens the popup again instead of needing
        // two clicks.
        _isShow = false;
    }

    private void OnClickAuto()
    {
        _isShow = !_isShow;
        autoPopup.SetActive(_isShow);
    }
}

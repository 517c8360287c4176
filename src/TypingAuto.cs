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
        TypingConfig.TIME_START = int.Parse(ipfRandomStart.text);
        TypingConfig.TIME_END = int.Parse(ipfRandomEnd.text);
        TypingConfig.PRE_NAME =  ipfPredicate.text;
        TypingConfig.SHOT_PERCENT = int.Parse(ipfShotPercent.text);
        
        autoPopup.SetActive(false);
        _isShow = false;
    }

    private void OnClickAuto()
    {
        _isShow = !_isShow;
        autoPopup.SetActive(_isShow);
    }
}

/*
 * Shows the player's currency counters. Start shows only the gold holder, Show toggles each holder
 * on its own, and UpdateCurrency refreshes all four texts from Config.
 */
using TMPro;
using UnityEngine;

public class UIUserCurrency : MonoBehaviour
{
    #region Fields
    [SerializeField] private Transform goldHolder;
    [SerializeField] private Transform energyHolder;
    [SerializeField] private Transform silverHolder;
    [SerializeField] private Transform passportHolder;
    [Space(20)]
    [SerializeField] private TMP_Text txtGold;
    [SerializeField] private TMP_Text txtEnergy;
    [SerializeField] private TMP_Text txtSilver;
    [SerializeField] private TMP_Text txtPassport;
    #endregion

    #region Unity events
    private void Start()
    {
        // Energy, silver and passport start hidden until Show is called with other flags.
        Show(true, false, false, false);
    }
    #endregion

    #region Methods
    public void Show(bool isActiveGold, bool isActiveEnergy, bool isActiveSilver, bool isActivePassport)
    {
        goldHolder.gameObject.SetActive(isActiveGold);
        energyHolder.gameObject.SetActive(isActiveEnergy);
        silverHolder.gameObject.SetActive(isActiveSilver);
        passportHolder.gameObject.SetActive(isActivePassport);
    }

    public void UpdateCurrency()
    {
        // Gold goes through Utils.ConvertMoneyToString while energy, silver and passport use plain
        // ToString; hidden holders still get their texts updated.
        txtGold.text = Utils.ConvertMoneyToString(Config.Instance.Gold);
        txtEnergy.text = Config.Instance.Energy.ToString();
        txtSilver.text = Config.Instance.Silver.ToString();
        txtPassport.text = Config.Instance.Passport.ToString();
    }
    #endregion
}

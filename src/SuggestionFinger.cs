/*
 * Pairs one finger's hint marker with the keys that finger covers, so a hand can show which finger
 * should press a given key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuggestionFinger : MonoBehaviour
{
    [SerializeField]
    private List<Keycap> m_handsOnKeycaps;
    [SerializeField]
    private GameObject m_suggestSymbol;

    public void EnableSuggestSymbol(bool isEnable)
    {
        m_suggestSymbol.SetActive(isEnable);
    }

    public List<Keycap> HandsOnKeycaps
    {
        get
        {
            return m_handsOnKeycaps;
        }
    }
}

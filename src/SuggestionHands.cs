/*
 * Points out the finger that types a given key by matching the word, ignoring case, against each
 * key's main label in every finger's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuggestionHands : MonoBehaviour
{
    [SerializeField]
    private List<SuggestionFinger> m_listFinger;

    public void DetectFinger(string word)
    {
        // Clearing every marker first leaves lit only the fingers that match this word.
        foreach (var data in m_listFinger)
            data.EnableSuggestSymbol(false);

        foreach (var data in m_listFinger)
            foreach (var keycap in data.HandsOnKeycaps)
                if (keycap.KeyCapMain.ToLower().CompareTo(word.ToLower()) == 0)
                {
                    data.EnableSuggestSymbol(true);
                    break;
                }
    }
}

/*
 * Pairs a ButtonRankingName with its selected and deselected sprites so the pair can be edited in
 * the Inspector.
 */
using System;
using DraneTia;
using UnityEngine;

[System.Serializable]
public class IconButtonRanking
{
    public ButtonRankingName Name;
    public Sprite sprSelect;
    public Sprite sprDeselect;
}

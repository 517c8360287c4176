/*
 * Empty component whose type is the argument of RankingDataManager.OnClickButtonRanking.
 */
using DraneTia;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonRanking : MonoBehaviour
{
}

/*
 * Lists leaderboard categories: week, month, level-up, rich variants and typing WPM.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
public enum BECategoryName
{
	WEEK,
	MONTH,
	LEVELUP,
	RICH,
	RICH_GROWTH,
	RICHEST,
	TYPING_WPM,
	WPM_GROWTH,

}

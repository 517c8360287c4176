/*
 * Static delegates for showing a description at a Transform, or hiding it.
 */
using System;
using UnityEngine;

namespace QuestAchievement {
	public class EventManager
	{
		public static Action<string , Transform> OnShowDescribe;
		public static Action OnHideDescribe;
	}
}

/*
 * Keeps two star totals in PlayerPrefs, each reading as 0 when its key is missing.
 * SetRateStarTotal adds the same amount to both totals, while SetCurrentStarTotal overwrites only
 * the current one. Both keys are deleted when this component is destroyed.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFrebManager : MonoBehaviour
{
	private const string RATESTARTOTAL = "rateStarTotal";

	private const string CURRENTSTARTOTAL = "currentStarTotal";

	private void Start()
	{
	}

	public static int GetRateStarTotal()
	{
		if (PlayerPrefs.HasKey("rateStarTotal"))
		{
			return PlayerPrefs.GetInt("rateStarTotal");
		}
		return 0;
	}

	public static void SetRateStarTotal(int amount)
	{
		// Example: totals 5 and 2 with amount 3 become 8 and 5.
		PlayerPrefs.SetInt("rateStarTotal", GetRateStarTotal() + amount);
		PlayerPrefs.SetInt("currentStarTotal", GetCurrentStarTotal() + amount);
	}

	public static int GetCurrentStarTotal()
	{
		if (PlayerPrefs.HasKey("currentStarTotal"))
		{
			return PlayerPrefs.GetInt("currentStarTotal");
		}
		return 0;
	}

	public static void SetCurrentStarTotal(int amount)
	{
		// Replaces the stored value instead of adding to it.
		PlayerPrefs.SetInt("currentStarTotal", amount);
	}

	public static void DestroyGetCurrentStarTotal()
	{
		PlayerPrefs.DeleteKey(CURRENTSTARTOTAL);
		PlayerPrefs.DeleteKey(RATESTARTOTAL);
	}

	private void OnDestroy()
	{
		DestroyGetCurrentStarTotal();
	}
}

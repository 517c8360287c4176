/*
 * Turns on one avatar object chosen by index and sets the boat's distance label text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SailingBoatAvt : MonoBehaviour
{
	[SerializeField]
	private System.Collections.Generic.List<GameObject> avts;

	[SerializeField]
	private Text distanceTxt;

	/// <summary>
	/// Only turns the chosen avatar on; avatars shown earlier stay active.
	/// </summary>
	public void Show(int index)
	{
		avts[index].SetActive(true);
	}

	public void SetDistance(string distance)
	{
		distanceTxt.text = distance;
	}
}

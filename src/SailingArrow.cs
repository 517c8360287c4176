/*
 * Indicator for a boat out of view. Init reparents it under the sailing game's distance UI and
 * places it vertically from a viewport coordinate. ShowLeft and ShowRight turn on a side arrow
 * labelled with the boat number and a distance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SailingArrow : MonoBehaviour
{
	Transform _sternBoat;

	[SerializeField]
	GameObject rightArrow;

	[SerializeField]
	GameObject leftArrow;

	[SerializeField]
	Text distanceLeft;

	[SerializeField]
	Text distanceRight;

	/// <summary>
	/// Boat number stored as text so both labels can reuse it.
	/// </summary>
	string _index;

	public void Init(float viewportY, int index)
	{
		_index = index.ToString();
		gameObject.SetActive(true);
		transform.SetParent(SailingGame.Instance.UIDistance);
		// The viewport coordinate is mapped to local pixels around the centre: with a screen
		// height of 1080, viewportY 0.5 gives 0 and 0.75 gives 270.
		transform.localPosition = new Vector3(0, (viewportY - 0.5f) * Screen.height, 0);
		// Scale and rotation are reset after reparenting, so the parent's transform does not carry
		// over.
		transform.localScale = new Vector3(1, 1, 1);
		transform.localRotation = Quaternion.Euler(0, 0, 0);
	}


	public void HileLeft()
	{
		leftArrow.SetActive(false);
	}

	public void HileRight()
	{
		rightArrow.SetActive(false);
	}

	public void ShowLeft(string distance)
	{
		leftArrow.SetActive(true);
		distanceLeft.text = "<color=white>Thuyền " + _index + ": </color>" + distance;
		Debug.Log(distanceLeft.text);
	}

	public void ShowRight(string distance)
	{
		rightArrow.SetActive(true);
		distanceRight.text = "<color=white>Thuyền " + _index + ": </color>" + distance;
		Debug.Log(distanceRight.text);
	}
}

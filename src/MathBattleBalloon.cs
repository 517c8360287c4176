/*
 * Shows a balloon with a random avatar and text, plus a set of balloon holders of which Init shows
 * only the one at the given index. GetTransShoot picks a holder by player count and caches it in
 * _balloonHolder, so HideNumberBalloon must be called after it; before that the cache is null and
 * hiding throws.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleBalloon : MonoBehaviour
{
	[SerializeField]
	private Image balloonAvatar;

	[SerializeField]
	private TextMeshProUGUI txtContent;

	[SerializeField]
	private List<Sprite> sprAvatars;

	[Header("Multi Balloon")]
	[SerializeField]
	private GameObject objBoard;

	[SerializeField]
	private List<BalloonHolder> listBalloonHolder;

	private int _numberBalloon;

	private BalloonHolder _balloonHolder;

	private void Start()
	{
		LoadRandomAvatar();
	}

	/// <summary>
	/// Forwards to the holder chosen in Init, not the one cached by GetTransShoot.
	/// </summary>
	public void UpdateCurrentNumberBalloon(List<int> listIdAnswered)
	{
		listBalloonHolder[_numberBalloon].UpdateCurrentNumberBalloon(listIdAnswered);
	}

	private void LoadRandomAvatar()
	{
		if (!(balloonAvatar == null))
		{
			balloonAvatar.sprite = sprAvatars[Random.Range(0, sprAvatars.Count)];
		}
	}

	public void Init(int number)
	{
		_numberBalloon = number;
		HideAllBalloon();
		ShowNumberBalloon();
	}

	public Transform GetTransShoot(int indexBalloon, int numberPlayer)
	{
		_balloonHolder = listBalloonHolder[numberPlayer];
		return _balloonHolder.GetSubBalloon(indexBalloon).ShootPos;
	}

	private void ShowNumberBalloon()
	{
		// An out-of-range index is only logged, and every holder then stays hidden.
		if (_numberBalloon < 0 || _numberBalloon >= listBalloonHolder.Count)
		{
			Debug.LogError("Bug out of range: " + _numberBalloon + ";" + listBalloonHolder.Count);
		}
		else
		{
			listBalloonHolder[_numberBalloon].gameObject.SetActive(value: true);
		}
	}

	public void HideNumberBalloon(int indexBalloon)
	{
		_balloonHolder.GetSubBalloon(indexBalloon).gameObject.SetActive(value: false);
	}

	public void HideImageBoard()
	{
		objBoard.SetActive(value: false);
	}

	private void HideAllBalloon()
	{
		foreach (BalloonHolder item in listBalloonHolder)
		{
			item.gameObject.SetActive(value: false);
		}
	}

	public void SetText(string balloonText)
	{
		txtContent.text = balloonText;
		// Rebuilds canvas layout at once so sizes reflect the new text within this frame.
		Canvas.ForceUpdateCanvases();
	}
}

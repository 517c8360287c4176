/*
 * One boat of the sailing game. It tracks the players aboard, seat positions, score and ready
 * state, and drives its join, exit and ready buttons. Clicks are forwarded as requests to
 * SailingGame.Instance, which calls back through AddPlayer, SetScore, IsReady and the show and
 * hide methods. Movement is a DOTween tween along negative Z that restarts itself every second.
 * SetSpeedMove followed by ChangeSpeedBoat raises the speed for one leg before Move resets it to
 * the default.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingBoat : MonoBehaviour
{
	[SerializeField]
	List<SailingBoatHolder> holders;

	[SerializeField]
	List<SailingBoatPosition> positions;

	[SerializeField]
	Button btnJoinBoat;

	[SerializeField]
	Button btnExitBoat;

	[SerializeField]
	Button btnReady;

	[SerializeField]
	GameObject objScore;

	[SerializeField]
	TextMeshProUGUI txtScore;

	[SerializeField]
	Image imgNotReady;

	[SerializeField]
	Image imgReady;

	/// <summary>
	/// Players currently aboard, changed only through AddPlayer, RemovePlayer and ClearAllPlayers.
	/// </summary>
	private List<SailingPlayer> _players = new List<SailingPlayer>();

	[SerializeField]
	SailingDistance sailingDistance;

	public int Score { get; set; }

	public int ScorePerQuestion { get; set; }

	/// <summary>
	/// Bonus added to the default speed by ChangeSpeedBoat.
	/// </summary>
	private int _speedMove;

	public int Index { get; set; }

	/// <summary>
	/// Distance in Z covered by one one-second leg of Move.
	/// </summary>
	public float Speed { get; set; } = SailingConfig.DEFAULT_BOAT_SPEED;

	private bool _isReady;

	/// <summary>
	/// The setter also swaps the ready and not-ready images, so assigning the same value again
	/// still refreshes them.
	/// </summary>
	public bool IsReady
	{
		get
		{
			return _isReady;
		}
		set
		{
			_isReady = value;
			ChangeStatusReady(_isReady);
		}
	}

	public List<SailingPlayer> Players => _players;

	public Tweener Tweener { get; set; }

	private void Awake()
	{
		// The first position is marked as captain in Awake, before any Start runs.
		positions[0].IsCaptain = true;
	}

	private void Start()
	{
		btnJoinBoat.onClick.AddListener(OnClickJoinBoat);
		btnExitBoat.onClick.AddListener(OnClickExitBoat);
		btnReady.onClick.AddListener(OnClickReady);
	}

	public void AddPlayer(SailingPlayer sailingPlayer)
	{
		_players.Add(sailingPlayer);
	}

	public void ClearAllPlayers()
	{
		_players.Clear();
	}

	public void RemovePlayer(SailingPlayer sailingPlayer)
	{
		_players.Remove(sailingPlayer);
	}

	public void SetSpeedMove(int speedMove)
	{
		_speedMove = speedMove;
	}

	public void SetScorePerQuestion(int score)
	{
		// Adds to the total rather than assigning it: two calls with 10 leave 20.
		ScorePerQuestion += score;
	}

	/// <summary>
	/// Each leg moves linearly from z to z minus Speed in one second, e.g. from 100 to 95 at speed
	/// 5. On completion Speed returns to the default and the next leg starts, so the loop continues
	/// until Stop or ChangeSpeedBoat kills the tween.
	/// </summary>
	public void Move()
	{
		float targetZ = transform.position.z - Speed;
		Tweener = transform.DOMoveZ(targetZ, 1).SetEase(Ease.Linear).OnComplete(() =>
		{
			Speed = SailingConfig.DEFAULT_BOAT_SPEED;
			Move();
		});
	}

	public void Stop()
	{
		// Move must have run first, since Tweener is only assigned there.
		Tweener.Kill();
		Tweener = null;
	}

	/// <summary>
	/// Returns the first free position in list order, or null when every position is taken.
	/// </summary>
	public SailingBoatPosition GetPosSittingAvailable()
	{
		foreach (SailingBoatPosition pos in positions)
		{
			if (pos.IsAvailable)
			{
				return pos;
			}
		}

		return null;
	}

	public SailingBoatPosition GetPositon(int index)
	{
		return positions[index];
	}

	public void ResetScore()
	{
		Score = 0;
		txtScore.text = Score.ToString();
	}

	public void SetScore(int score)
	{
		txtScore.gameObject.SetActive(true);
		Score = score;
		txtScore.text = Score.ToString();
	}

	public int GetScore()
	{
		return Score;
	}

	/// <summary>
	/// Frees the first position held by playerName, marking it available with an empty name. Does
	/// nothing when no position matches.
	/// </summary>
	public void SetPosSitingUnAvailable(string playerName)
	{
		SailingBoatPosition pos = positions.Find(x => x.PlayerName == playerName);
		if (pos != null)
		{
			pos.IsAvailable = true;
			pos.PlayerName = string.Empty;
		}
	}

	public void ShowBtnExitBoat()
	{
		btnExitBoat.gameObject.SetActive(true);
	}

	public void ShowBtnReady()
	{
		btnReady.gameObject.SetActive(true);
	}

	public void ShowBtnJoinBoat()
	{
		btnJoinBoat.gameObject.SetActive(true);

		// The button is hidden again when the local player already sits on a boat, so it only
		// stays visible for players who are not seated yet.
		if (SailingGame.Instance.GetPlayer(Singleton<Config>.Instance.UserInfo.displayName)
				.BoatSittingOn != null)
			btnJoinBoat.gameObject.SetActive(false);
	}

	public void ShowIconScore()
	{
		objScore.gameObject.SetActive(true);
	}

	public void HideBtnExitBoat()
	{
		btnExitBoat.gameObject.SetActive(false);
	}

	public void HideBtnReady()
	{
		btnReady.gameObject.SetActive(false);
	}

	public void HideBtnJoinBoat()
	{
		btnJoinBoat.gameObject.SetActive(false);
	}

	public void HideUIStart()
	{
		btnReady.gameObject.SetActive(false);
		btnExitBoat.gameObject.SetActive(false);
	}

	public void SetActiveBtnReady(bool isReady)
	{
		Debug.LogError("EDG SetActiveBtnReady: " + isReady);
		btnReady.interactable = isReady;
	}

	private void ChangeStatusReady(bool isReady)
	{
		if (!isReady)
		{
			imgReady.gameObject.SetActive(false);
			imgNotReady.gameObject.SetActive(true);
		}
		else
		{
			imgReady.gameObject.SetActive(true);
			imgNotReady.gameObject.SetActive(false);
		}
	}

	void OnClickReady()
	{
		SailingGame.Instance.SendReadyData(this);
		Debug.LogError("send ready datas");
	}

	void OnClickExitBoat()
	{
		Debug.LogError("EDG Click Exit Boat");
		SailingGame.Instance.SendLeaveBoatData(this);
	}

	void OnClickJoinBoat()
	{
		Debug.LogError("EDG Click Join Boat");
		// Client-side capacity check, e.g. with 4 slots a fifth join is refused here and never
		// sent to the server.
		if (_players.Count >= Singleton<SailingData>.Instance.NumberSlotInBoat)
		{
			Singleton<Notice>.Instance.Show("THÔNG BÁO", "Thuyền đã đủ người", "", "Đóng", null, null, true);
			Debug.LogError("EDG Boat Full Slot");
			return;
		}

		SailingGame.Instance.SendJoinBoatData(this);
	}

	/// <summary>
	/// The distance label is numbered i + 1, and holder i picks its boat model by numberSlot minus
	/// 3, so a 3-slot boat uses model 0 and a 5-slot boat uses model 2.
	/// </summary>
	public void Setup(int i, int numberSlot)
	{
		sailingDistance.Init(i + 1, numberSlot, this);
		holders[i].gameObject.SetActive(true);
		holders[i].SelectBoat(numberSlot - 3);
	}

	/// <summary>
	/// The new speed is the default plus _speedMove. The running tween is killed and Move restarts
	/// from the current Z, and the boost lasts one leg because Move's completion resets Speed.
	/// </summary>
	public void ChangeSpeedBoat()
	{
		var speedBoat = _speedMove + SailingConfig.DEFAULT_BOAT_SPEED;
		Tweener.Kill();
		Tweener = null;
		Speed = speedBoat;
		Debug.LogError($"EDG Thuyen {Index} co speed la: {Speed}");
		Move();
	}

	/// <summary>
	/// Ranks 1 to 3 map to configured speeds, and any other rank gives 3.
	/// </summary>
	private float GetBoatSpeed(int rank)
	{
		switch (rank)
		{
			case 1: return SailingConfig.TOP_1_BOAT_SPEED;
			case 2: return SailingConfig.TOP_2_BOAT_SPEED;
			case 3: return SailingConfig.TOP_3_BOAT_SPEED;
		}

		return 3;
	}
}

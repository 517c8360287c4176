/*
 * End-of-game result screen for one boat. Init lists the boat's players by individual score and
 * shows the boat's rank badge and score. If the local player is among them, it writes their exp
 * and gold rewards and starts a coroutine that animates the exp bar. The rank helpers must run
 * hide-then-show, because ShowRank only switches an icon on. The back button opens the same
 * confirm popup as the ranking panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingResult : MonoBehaviour
{
	[Header("Rank")]
	[SerializeField]
	private List<Image> imgRanks;
	[SerializeField]
	private TextMeshProUGUI txtRank;
	[Header("Reward")]
	[SerializeField]
	private TextMeshProUGUI txtScore;
	[SerializeField]
	private TextMeshProUGUI txtTime;
	[SerializeField]
	private TextMeshProUGUI txtExpReward;
	[SerializeField]
	private TextMeshProUGUI txtGoldReward;

	[SerializeField]
	private SailingResultItem itemResultItem;
	[SerializeField]
	private Transform content;
	[Header("Button")]
	[SerializeField]
	private Button btnBack;
	[Header("Slidebar exp process")]
	[SerializeField]
	private Slider sliderExp;
	[SerializeField]
	private TextMeshProUGUI txtSliderExp;
	[SerializeField]
	private TextMeshProUGUI txtCurrentLevel;
	[SerializeField]
	private TextMeshProUGUI txtNextLevel;

	private void Start()
	{
		btnBack.onClick.AddListener(OnClickBack);
	}

	public void Init(Brirovel.Common.DTO.BoatInfoDTO boatInfo)
	{
		ShowItemSailingResult(boatInfo.ListPlayerSocket);
		HideAllRankIcons();
		ShowRank(boatInfo.Rank);
		txtScore.text = boatInfo.Score.ToString();
		// Finds the local player by display name, ignoring case through ToUpper. With no match,
		// the exp bar and reward texts keep their previous values.
		var player = boatInfo.ListPlayerSocket.Find(x => x.DisplayName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()));
		if (player == null)
		{
			return;
		}
		StartCoroutine(ExpSlidebarProcess(player.ExpReward, player.TotalExp, (int)player.ExpToNextLevel, player.Level));
		txtExpReward.text = "+" + player.ExpReward.ToString();
		txtGoldReward.text = "+" + player.GoldReward.ToString();
	}

	private void ShowItemSailingResult(List<Brirovel.Common.DTO.PlayerGameDTO> listPlayer)
	{
		ClearItems();
		// Rank numbers follow this descending order, so the top individual score gets rank 1 and
		// equal scores still get consecutive ranks.
		listPlayer = listPlayer.OrderByDescending(x => x.InvidualScore).ToList();
		for (int i = 0; i < listPlayer.Count; i++)
		{
			var data = listPlayer[i];
			var item = Instantiate(itemResultItem, content);
			item.Init(data.DisplayName, data.InvidualScore, i + 1, data.IsRoomOwner);
		}
	}
	/// <summary>
	/// Runs one step per frame, and each fill from start to target takes timeMax = 2 seconds.
	/// Crossing expToNextLevel carries the leftover into a new level. Example: 80 exp, a reward of
	/// 50 and 100 to the next level give a target of 130. At 100 the values drop to about 0 and 30,
	/// the level texts go up by one and the next threshold is read from Config's user info. The bar
	/// then refills to 30 over another 2 seconds.
	/// </summary>
	private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
	{
		float time = 0;
		float timeMax = 2f;
		float startExp = currentExp;
		float totalExp = currentExp + expReward;
		txtSliderExp.text = string.Format("{0}/{1}", System.Math.Floor(currentExp), expToNextLevel);
		txtCurrentLevel.text = currentLevel.ToString();
		txtNextLevel.text = (currentLevel + 1).ToString();
		txtSliderExp.text = string.Format("{0}/{1}", System.Math.Floor(currentExp), expToNextLevel);
		sliderExp.value = currentExp / expToNextLevel;
		// With no reward, the bar and texts just show the current state and the coroutine ends.
		if (expReward <= 0)
		{
			yield break;
		}

		while (currentExp <= totalExp)
		{
			time += Time.deltaTime;
			currentExp = startExp + time / timeMax * expReward;
			txtSliderExp.text = string.Format("{0}/{1}", System.Math.Floor(currentExp), expToNextLevel);
			sliderExp.value = currentExp / expToNextLevel;
			if (currentExp >= expToNextLevel)
			{
				currentExp -= expToNextLevel;
				totalExp -= expToNextLevel;
				expReward = totalExp - currentExp;
				startExp = currentExp;
				currentLevel += 1;
				expToNextLevel = Singleton<Config>.Instance.UserInfo.expToNextLevel;
				time = 0;
				currentExp = startExp + time / timeMax * expReward;
				txtSliderExp.text = string.Format("{0}/{1}", System.Math.Floor(currentExp), expToNextLevel);
				txtCurrentLevel.text = currentLevel.ToString();
				txtNextLevel.text = (currentLevel + 1).ToString();
				sliderExp.value = currentExp / expToNextLevel;
			}


			yield return null;
		}
	}


	private void ClearItems()
	{
		if (content.childCount > 0)
		{
			for (int i = 0; i < content.childCount; i++)
			{
				Destroy(content.GetChild(i).gameObject);
			}
		}
	}
	private void ShowRank(int rank)
	{
		switch (rank)
		{
			case 1:
				imgRanks[0].gameObject.SetActive(true);
				break;
			case 2:
				imgRanks[1].gameObject.SetActive(true);
				break;
			case 3:
				imgRanks[2].gameObject.SetActive(true);
				break;
			case 4:
			case 5:
			case 6:
				imgRanks[3].gameObject.SetActive(true);
				txtRank.text = rank.ToString();
				break;
		}
	}
	private void HideAllRankIcons()
	{
		foreach (var img in imgRanks)
		{
			img.gameObject.SetActive(false);
		}
	}

	private void OnClickBack()
	{
		SailingGame.Instance.ShowPopupConfirm();
	}
}

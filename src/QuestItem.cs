/*
 * Shows one daily quest row on top of BaseQuestItem, using isCompleted and isReceivedReward for
 * its state. A claimable quest posts through API.PostDailyReward. For an unfinished quest the
 * button becomes a go button that either opens the friend list or walks the player to the quest's
 * NPC, then closes the Quest scene.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
[System.Serializable]
public class QuestItem : BaseQuestItem
{
    [SerializeField] private List<ImageForQuestItem> imgIcons;
    [SerializeField] private NpcInmapInfo soNpcLibrary, soNpcMathBattle, soNpcTypingOnline;
    private NpcInmapInfo GetNPC()
    {
        // Only these three types map to an NPC; any other type gives null.
        switch (Data.typeQuest)
        {
            case ETypeQuest.VisitMap:
                return soNpcLibrary;
            case ETypeQuest.MathBattle:
                return soNpcMathBattle;
            case ETypeQuest.ShootScore:
                return soNpcTypingOnline;
            default:
                return null;
        }
    }
    protected override void SetImageIcon()
    {
        base.SetImageIcon();
        pp.sprite = ImageForQuestItem.GetSprite(imgIcons, Data.typeQuest);
    }
    protected override bool CheckCompleteNotReceived()
    {
        return (Data.isCompleted && Data.isReceivedReward == false);
    }
    protected override bool CheckNotComplete()
    {
        return (Data.isCompleted == false);
    }

    protected override bool CheckReceived()
    {
        return Data.isReceivedReward;
    }
    public override void Init(DailyQuestItemData quest)
    {
        base.Init(quest);

    }
    protected override void OnClickButtonClaimCompleteNotReceived()
    {
        base.OnClickButtonClaimCompleteNotReceived();
        DailyQuest.Instance.SavePosScrollView();
        API.PostDailyReward(this);
    }
    protected override void OnClickButtonClaimNotComplete()
    {
        base.OnClickButtonClaimNotComplete();
        // GiftFriend has no NPC, so it opens the friend list. Every other type that reaches the
        // else branch must be one that GetNPC maps.
        if (Data.typeQuest == ETypeQuest.GiftFriend)
        {
            UIGlobal.Instance.OnClickFriend();
        }
        else
        {
            Config.Instance.MyPlayer.IdNpcTarget = GetNPC().IdNpc;
            Config.Instance.MyPlayer.MoveToPos(GetNPC().posInMap);
        }

        // Runs on both branches and closes the quest screen.
        SceneBase.Instance.RemoveScene("Quest");
    }
    protected override void SetIconDone()
    {
        base.SetIconDone();

        // The done mark shows for any completed quest, claimed or not.
        if (CheckReceived() || CheckCompleteNotReceived())
        {
            iconDone.SetActive(true);
        }
        else
        {
            iconDone.SetActive(false);
        }
    }
    protected override void SetButtonClaimNotComplete()
    {
        base.SetButtonClaimNotComplete();
        btnClaim.interactable = true;
        txtBtn.text = "Đến";
        btnClaim.onClick.RemoveAllListeners();
        // Replaces any earlier claim handler, because a reused row may still hold one.
        btnClaim.onClick.AddListener(OnClickButtonClaimNotComplete);
    }





}

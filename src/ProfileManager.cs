/*
 * Holds the profile screen's shared state as a singleton and requests server data through API.
 * SetData points ProfileInfo at MyInfo or OtherInfo and fills SkinCurrentUser from the matching
 * equipment. The profile panel then reads these together with IsMyProfile and ItemInfoShows.
 * Replies for statistics changes and likes are passed on to UIProfile.
 */
using System.Collections.Generic;
using System.Linq;
using DraneTia.APIDataType;
using Brirovel.Common.Enum;
using Newtonsoft.Json;

public class ProfileManager : Singleton<ProfileManager>
{
    public const string ITEM = "Vật phẩm ({0})";
    public UserInfo ProfileInfo { get; set; }
    public UserInfo OtherInfo { get; set; }
    public UserInfo MyInfo { get; set; }
    public string OtherUserId { get; set; }
    public bool IsFirstClaim { get; set; }
    public string FakePassword { get; set; } = "sdfhasfjf";
    public string FakeEmail { get; set; } = "player@mail.example";
    public List<ItemInfo> ItemInfoShows { get; set; } = new List<ItemInfo>();
    public List<BEAchievementDto> ProfileAchivements {get; set;} = new List<BEAchievementDto>();
    public BEAchievementDto ProfileClaimedAchivement {get; set;} = new BEAchievementDto();
    public Dictionary<BodyPositionEnum, string> SkinCurrentUser { get; set; } =
        new Dictionary<BodyPositionEnum, string>();


    /// <summary>
    /// Number of inventory slots visible at once; the profile panel pads the row up to this count
    /// and scrolls beyond it.
    /// </summary>
    public static int NUMBERITEMVIEW = 5;
    public bool IsMyProfile { get; set; } = true;

    public void GetInventory()
    {
        // Inventory is requested only for the owner's profile, and only when InventoryManager
        // holds no items yet.
        if (IsMyProfile)
        {
            if (Singleton<InventoryManager>.Instance.InventoryItemDatas.Count == 0)
            {
                API.GetInventory(null);
            }
        }
    }

    public void GetDataAchievement()
    {
        // Cleared before the request so achievements of the previously viewed profile do not
        // remain.
        ProfileAchivements.Clear();
        if (IsMyProfile)
        {
            API.GetDailyAchievement(true);
        }
        else
        {
            API.GetAchivementOther(OtherUserId);
        }
    }

    public void PutAchievement(string idAchievement)
    {
        API.PutAchievement(idAchievement);
    }
    public void SetItemShow()
    {
        ItemInfoShows.Clear();
        // Keeps items outside the BodyPart and Balloon categories whose tier is MYTHICAL or
        // LEGENDARY, ordered by descending tier enum value. It always reads InventoryManager's
        // data, whichever profile is open.
        ItemInfoShows = Singleton<InventoryManager>.Instance.InventoryItemDatas.Where(x =>
            x.categoryType != CategoryType.BodyPart && x.categoryType != CategoryType.Balloon && (x.itemTier == ItemTier.MYTHICAL || x.itemTier == ItemTier.LEGENDARY))
            .OrderByDescending(x => x.itemTier).ToList();
    }

    public void SetData(bool isMine = true)
    {
        if (isMine)
        {
            ProfileInfo = MyInfo;
            Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers,
                SkinCurrentUser);
        }
        else
        {
            ProfileInfo = OtherInfo;

            Singleton<SkinManager>.Instance.SetDicSkin(
                Singleton<SkinManager>.Instance.GetSkinPlayer(OtherInfo.equipment),
                SkinCurrentUser);
        }
    }

    public void ChangeStatistic(string res)
    {
        // The response JSON is parsed into DataAPI<bool>, and its data flag is forwarded to
        // UIProfile.
        DataAPI<bool> data = JsonConvert.DeserializeObject<DataAPI<bool>>(res);
        UIProfile.Instance.HandleChangeStatistic(data.data);
    }

    public void HandleAfterLike(bool isTrue)
    {
        UIProfile.Instance.HandleLike(isTrue);
    }
}

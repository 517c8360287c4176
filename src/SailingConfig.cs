/// <summary>
/// Shared static settings for the race: animation state names; timings in seconds for countdowns,
/// questions and results; boat speeds by rank (8, 6 and 4 for the top three) with a default of 3;
/// default counts of 4 boats and 6 slots; and the user-facing messages that
/// SailingData.HandleMessageCode returns for server codes, where ROOM_NOT_OPEN carries the same
/// text as NONE.
/// </summary>
public class SailingConfig
{
    public static string ANIM_CHAIR_SITTING = "chair_sitting";
    public static string ANIM_BOAT_SITTING = "boat_sitting";
    public static string ANIM_SAILLING = "sailing";
    public static string ANIM_CAPTAIN = "flag_waving";
    
    public static float TIME_LONG_CLICK = 1f;
    
    public static float TIME_START_COUNTDOWN = 4;
    public static float TIME_END_COUNTDOWN = 1;    
    public static float TIME_COUNTDOWN = 3;
    public static float TIME_SHOW_QUESTION = 2;
    public static float TIME_SHOW_QUESTION_RESULT = 2;

    public static float DEFAULT_BOAT_SPEED = 3;
    
    public static float TOP_1_BOAT_SPEED = 8;
    public static float TOP_2_BOAT_SPEED = 6;
    public static float TOP_3_BOAT_SPEED = 4;
    public static float TIME_MOVE_BOAT = 1;
    public static float TIME_SHOW_RESULT = 1.5f;

    public static int NUMBER_BOAT = 4;
    public static int NUMBER_SLOT_BOAT = 6;

    
    public static string NONE = "Phòng không tồn tại";
    public static string FULL_ROOM = "Phòng đã đầy";
    public static string WRONG_PASSWORD = "Sai mật khẩu";
    public static string FULL_TEAM = "Thuyền đã đủ người chơi. Vui lòng lên thuyền khác";
    public static string ROOM_NOT_OPEN = "Phòng không tồn tại";
    public static string USER_ALREADY_IN_OTHER_TEAM = "Người chơi đã ở thuyền khác";
}

/// <summary>
/// Holds fixed timings for balloon, arrow and round transitions, some mutable static settings, and
/// the user-facing messages for failed room and team joins.
/// </summary>
public class MathBattleConfig
{
	public const float TIME_BALLOON_MOVE_TO_SHOW = 1f;

	public const float TIME_BALLOON_MOVE_TO_OUT = 0.5f;

	public const float TIME_REST_EACH_BALL = 1f;

	public const float TIME_ARROW_MOVE = 0.3f;

	public const float TIME_REST_TO_NEXT_GAME = 60f;

	public const float TIME_DELAY_SHOW_LAST_BALL = 3f;

	public const float TIME_DELAY_HIDE_BOARD = 0.3f;

	/// <summary>
	/// Unlike the const values above, these statics can be reassigned at runtime.
	/// </summary>
	public static int TIME_START = 2;

	public static int TIME_END = 3;

	public static string PRE_NAME = "chung";

	public static int SHOT_PERCENT = 50;

	public static string CONTENT_CACHE = string.Empty;

	public static int MAX_LEVEL_TYPING_OFFLINE = 90;

	public static string NONE = "Phòng không tồn tại";

	public static string FULL_ROOM = "Phòng đã đầy";

	public static string WRONG_PASSWORD = "Sai mật khẩu";

	public static string FULL_TEAM = "Thuyền đã đủ người chơi. Vui lòng lên thuyền khác";

	/// <summary>
	/// Same text as NONE, so the two cases look identical to the user.
	/// </summary>
	public static string ROOM_NOT_OPEN = "Phòng không tồn tại";

	public static string USER_ALREADY_IN_OTHER_TEAM = "Người chơi đã ở thuyền khác";
}

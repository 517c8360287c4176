/*
 * Holds shared timing constants and mutable static settings; the CERTIFICATE variants are much
 * shorter. The auto popup overwrites TIME_START, TIME_END, PRE_NAME and SHOT_PERCENT at runtime.
 */
using UnityEngine;

public class TypingConfig : MonoBehaviour
{
    public const float TIME_BALLOON_MOVE_TO_SHOW = 1.0f;
    public const float TIME_BALLOON_MOVE_TO_OUT = 0.5f;
    public const float TIME_REST_EACH_BALL = 1.5f;
    public const float TIME_ARROW_MOVE = 0.3f;
    public const float TIME_REST_TO_NEXT_GAME = 60.0f;
    
    public const float TIME_BALLOON_MOVE_TO_SHOW_CERTIFICATE = 0.1f;
    public const float TIME_BALLOON_MOVE_TO_OUT_CERTIFICATE = 0.05f;
    public const float TIME_REST_EACH_BALL_CERTIFICATE = 0.15f;
    /// <summary>
    /// PlayerSkin.Shoot uses this as the arrow flight time in seconds outside typing practice.
    /// </summary>
    public const float TIME_ARROW_MOVE_CERTIFICATE = 0.08f;
    
    public const float TIME_DELAY_SHOW_LAST_BALL = 1.0f;
    public const float TIME_DELAY_HIDE_BOARD = 0.3f;

    public static int TIME_START = 2;
    public static int TIME_END = 3;

    public static string PRE_NAME = "chung";

    public static int SHOT_PERCENT = 50;

    public static string CONTENT_CACHE = string.Empty;

    public static int MAX_LEVEL_TYPING_OFFLINE = 90;
}

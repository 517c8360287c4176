/*
 * Holds inspector references for the post, like, comment and share totals, a character-info object
 * and an activity post. It has no behaviour.
 */
using TMPro;
using UnityEngine;

public class ProfileActivityHistory : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtTotalPost;
    [SerializeField] TextMeshProUGUI txtTotalLike;
    [SerializeField] TextMeshProUGUI txtTotalComment;
    [SerializeField] TextMeshProUGUI txtTotalShare;
    [Header("GameObject")]
    [SerializeField] GameObject objCharacterInfo;
    [Header("Script")]
    [SerializeField] ActivityPost activityPost;
}

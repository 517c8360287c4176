/*
 * Holds inspector references for one activity post's UI: date, content, the like, comment and
 * share counts, the edit, like, comment and share buttons, and a list of header images. It has no
 * behaviour.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPost : MonoBehaviour
{
    [Header("Text")]
    [SerializeField] TextMeshProUGUI txtDate;
    [SerializeField] TextMeshProUGUI txtContent;
    [SerializeField] TextMeshProUGUI txtNumberLike;
    [SerializeField] TextMeshProUGUI txtNumberComment;
    [SerializeField] TextMeshProUGUI txtNumberShare;
    [Header("Button")]
    [SerializeField] Button btnEdit;
    [SerializeField] Button btnLike;
    [SerializeField] Button btnComment;
    [SerializeField] Button btnShare;
    [Header("Header")]
    [SerializeField] List<Image> lstImage;
}

/*
 * Shows and hides the on-screen keyboard by tweening its horizontal scale between 0 and 1 over
 * 0.35 seconds. It swaps the two toggle buttons so that only the opposite action is offered.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TypingKeyBoard : MonoBehaviour
{
    [SerializeField] private Button btnCollapse;
    [SerializeField] private Button btnExpand;
    [SerializeField] private GameObject goKeyBoard;

    private void Start()
    {
        btnExpand.onClick.AddListener(ExpandeKeyBoard);
        btnCollapse.onClick.AddListener(CollapseKeyBoard);
    }

    void ExpandeKeyBoard()
    {
        btnCollapse.gameObject.SetActive(true);
        btnExpand.gameObject.SetActive(false);
        // Killing any running tween first stops a quick second click from fighting a half-finished
        // scale.
        this.goKeyBoard.transform.DOKill();
        this.goKeyBoard.transform.DOScaleX(1f, .35f).SetEase(Ease.Linear);
    }

    void CollapseKeyBoard()
    {
        btnCollapse.gameObject.SetActive(false);
        btnExpand.gameObject.SetActive(true);
        this.goKeyBoard.transform.DOKill();
        this.goKeyBoard.transform.DOScaleX(0f, .35f).SetEase(Ease.Linear);
    }
}

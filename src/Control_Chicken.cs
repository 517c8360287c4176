/*
 * Walks this object around a closed loop of the waypoints in movePositions, pausing 2 seconds at
 * each before heading to the next and wrapping from the last back to the first. Start places it on
 * the first waypoint and has Move1 step it toward the current target on a 0.02 s repeating timer,
 * while the Animator "walk" flag tracks moving versus pausing. Spawn builds marker children under
 * holder from the waypoints, and OnDrawGizmos draws those markers and the lines between them. Move
 * builds a separate DOTween sequence over the same waypoints.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Control_Chicken : MonoBehaviour
{
    [SerializeField] private Animator idle;

    [SerializeField] private Transform holder;

    [SerializeField] private float Speed;

    [SerializeField] private float TimeWait;

    Sequence sequence;

    private bool isTargetReached;

    private int targetIndex;

    private bool _isGoal;

    Tween tween;

    [SerializeField] private List<Transform> movePositions = new List<Transform>();

    void Start()
    {
        idle.SetBool("walk", false);
        // The first Move1 call therefore finds the object already within 0.1 of waypoint 0, so it
        // pauses 2 seconds and then heads for waypoint 1.
        transform.position = movePositions[targetIndex].position;
        // The call rate is fixed, and each step is Speed * 0.02, so at Speed 1 a call moves 0.02
        // units.
        InvokeRepeating(nameof(Move1), 0.0f, 0.02f);
    }

    [EditorButton]
    public void Spawn()
    {
        if (holder.childCount > 0)
        {
            // Deletes from the last child down so the remaining indices stay valid while children
            // are removed.
            for (int i = holder.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(holder.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < movePositions.Count; i++)
        {
            var nPos = new GameObject();
            nPos.transform.SetParent(holder, false);
            nPos.name = "pos_" + i;
            // The waypoint's world position is written as the marker's world position under holder.
            nPos.transform.position = movePositions[i].position;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (holder.childCount > 0)
        {
            for (int i = 0; i < holder.childCount; i++)
            {
                Gizmos.DrawSphere(holder.GetChild(i).transform.position, 0.01f);
            }
        }
        Gizmos.color = Color.yellow;
        if (holder.childCount > 0)
        {
            for (int i = 0; i < holder.childCount - 1; i++)
            {
                Gizmos.DrawLine(holder.GetChild(i).transform.position, holder.GetChild(i + 1).transform.position);
            }

            // Closes the loop with a line from the last marker back to the first.
            Gizmos.DrawLine(holder.GetChild(0).transform.position, holder.GetChild(holder.childCount - 1).transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Move1()
    {
        // _isGoal is true during the 2 second pause, so calls in that window leave the object
        // still.
        if (targetIndex <= movePositions.Count  -1 && !_isGoal)
        {
            transform.position = Vector3.MoveTowards(transform.position, movePositions[targetIndex].position, Speed * 0.02f);
            idle.SetBool("walk", true);
            if (Vector3.Distance(transform.position, movePositions[targetIndex].position) < 0.1f)
            {
                idle.SetBool("walk", false);
                // Advancing here picks the next target. The delayed call clears _isGoal, which
                // starts movement again.
                targetIndex++;
                _isGoal = true;
                DOVirtual.DelayedCall(2.0f, () =>
                {
                    _isGoal = false;
                });
            }

            // Wraps after the last waypoint. With 3 waypoints, index 3 becomes 0.
            if (targetIndex == movePositions.Count)
            {
                targetIndex = 0;
            }
            transform.LookAt(movePositions[targetIndex]);
        }
        
    }

    public void Move()
    {
        sequence = DOTween.Sequence();

        // Starts at index 1 on the assumption that the object already stands at waypoint 0. The
        // branch below adds the leg back to waypoint 0.
        for (int i = 1; i < movePositions.Count; i++)
        {
            var index = i;
            tween = sequence.Append(transform.DOMove(movePositions[i].position, 3f).SetSpeedBased(true)).OnStart(() =>
            {
                if (Vector3.Distance(transform.position, movePositions[index].position) < 0.1f)
                {
                    Debug.Log("oki");
                    idle.SetBool("walk", false);
                }
            }).OnComplete(() =>
            {
                idle.SetBool("walk", true);
                Debug.Log("com");
            } ).SetEase(Ease.Linear).SetLoops(-1);

            sequence.Join(transform.DOLookAt(movePositions[i].position, 0f)).SetEase(Ease.Linear).SetLoops(-1);
            sequence.AppendInterval(2f);
            if (i == movePositions.Count - 1)
            {
                sequence.Append( transform.DOMove(movePositions[0].position, 3f).SetEase(Ease.Linear).SetSpeedBased(true)).SetLoops(-1);

                sequence.Join(transform.DOLookAt(movePositions[0].position, 0f)).SetLoops(-1);

                sequence.AppendInterval(2f);
            }
        }
    }
}

/*
 * Snaps a Scrollbar to evenly spaced page positions. Init builds the positions and resets to page
 * 0. Each frame, Update works out the target page in one of two ways: in auto mode it reads the
 * page from the bar's value, and otherwise a drag swipe or the mouse wheel moves the target. It
 * then eases the bar toward that target. Any user input pauses auto mode through a half-second
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Swipe : MonoBehaviour
{
    public Scrollbar scrollbar;

    float scroll_pos = 0;
    float[] pos;
    float distance;
    
    int targetIndexPage = 0;
    private Action<int> onChangeTargetWhenScroll;
    bool isAuto = true;

    Vector3 mouseDownPosition = Vector3.zero;
    bool isScrolling = false;
    public void Init(int childCount, Action<int> onChangeTargetIndex)
    {
        pos = new float[childCount];
        // With 5 children, distance is 0.25 and pos is {0, 0.25, 0.5, 0.75, 1}. A single child
        // gets distance 1 so that it does not divide by zero.
        distance = pos.Length > 1 ? 1f / (pos.Length - 1f) : 1f;

        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = distance * i;
        }

        this.onChangeTargetWhenScroll = onChangeTargetIndex;

        scrollbar.value = 0;
        targetIndexPage = 0;
    }
    void Update()
    {
        if(pos == null)
        {
            return;
        }

        // Auto mode picks the page whose band holds the bar's current value, so free scrolling
        // settles on the nearest page.
        if (isAuto)
        {
            GetTargetIndex();
        }

        if (Input.GetMouseButtonDown(0))
        {
            mouseDownPosition = Input.mousePosition;
            isAuto = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 dis = Input.mousePosition - mouseDownPosition;
            // The press-to-release offset is in screen pixels. More than 200 to the right goes
            // back a page and more than 200 to the left goes forward. Smaller moves keep the
            // target.
            if (dis.x > 200)
            {
                StopIsAuto();
                SetTargetIndex(targetIndexPage - 1);
            }

            if (dis.x < -200)
            {
                StopIsAuto();
                SetTargetIndex(targetIndexPage + 1);
            }
        }

        // While the button is held, the code returns before snapping so a drag moves the bar
        // freely.
        if(Input.GetMouseButton(0))
        {
            return;
        }

        if(Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            isScrolling = true;
            StopIsAuto();
            return;
        }
        else if (isScrolling)
        {
            isScrolling = false;
            int index = targetIndexPage;
            // Once the wheel stops, a move past 10% of the page spacing changes the page. With
            // distance 0.25 and target 1 (at 0.25), a value under 0.225 moves to page 0.
            if (scrollbar.value < pos[index] - 0.1f * distance)
            {
                SetTargetIndex(index - 1);
            }

            if (scrollbar.value > pos[index] + 0.1f * distance)
            {
                SetTargetIndex(index + 1);
            }
        }

        if (pos == null)
        {
            return;
        }

        // Each frame closes a fraction 5·deltaTime of the gap, about 8% at 60 fps, and stops once
        // within 0.001.
        if (Mathf.Abs(scrollbar.value - pos[targetIndexPage]) > 0.001f)
        {
            scrollbar.value = Mathf.Lerp(scrollbar.value, pos[targetIndexPage], 5f * Time.deltaTime);
        }
    }

    private void SetTargetIndex(int index)
    {
        // Out-of-range targets are ignored, so swiping past the first or last page does nothing.
        if(index < 0 || index >= pos.Length)
        {
            return;
        }

        targetIndexPage = index;
    }

    private void GetTargetIndex()
    {
        if (pos == null)
        {
            return;
        }
        
        scroll_pos = scrollbar.value;
        for (int i = 0; i < pos.Length; i++)
        {
            // The band bounds are strict. The callback runs on every auto frame for the matching
            // page, not only when the page changes.
            if (scroll_pos < pos[i] + (distance / 2) && scroll_pos > pos[i] - (distance / 2))
            {
                targetIndexPage = i;
                onChangeTargetWhenScroll?.Invoke(i);
            }
        }
    }

    public void MoveToIndexPage(int index)
    {
        StopIsAuto();
        if(index < 0 || index >= pos.Length)
        {
            return;
        }
        SetTargetIndex(index);
    }

    #region Coroutime
    private void StopIsAuto()
    {
        // Stopping first restarts the half-second window, so repeated input keeps auto mode
        // paused.
        StopAllCoroutines();
        StartCoroutine(SetIsAuto(0.5f));
    }

    IEnumerator SetIsAuto(float time)
    {
        isAuto = false;
        yield return new WaitForSeconds(time);
        isAuto = true;
    }
    #endregion
}

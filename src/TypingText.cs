/*
 * Marks the state of typed text: none, correct, incorrect, idle or timed out.
 */
using DG.Tweening;
using UnityEngine;

public enum TypingText
{
    None, Correct, Incorrect, Idle, TimeOut
}

/*
 * One ranking row; a differentIndexType of 0 draws an up arrow and 1 draws a down arrow.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BEUserInCommon
{
    public int index;
    public string userId;
    public int point;
    public int growthPoint;
    public int differentIndexType;
}

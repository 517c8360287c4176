/*
 * Profile joined to ranking rows by userId. A row shows displayName and level, and its avatar uses
 * the HEAD and UPPER_BODY ids from Fittings.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BEUserInInfo
{
    public string userId;
    public string userName;
    public string displayName;
    public int level;
    public string lastSelectedCharacter;
    public BEIdAvatar Fittings;
}
public class BEIdAvatar
{
    public string HEAD;
    public string UPPER_BODY;
    public string LOWER_BODY;
    public string FOOT;
}

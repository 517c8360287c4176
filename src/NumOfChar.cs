/*
 * Pairs a character with an integer count for that character.
 */
using System;

[Serializable]
public class NumOfChar
{
    public char charText { get; set; }
    public int numOfChar { get; set; }
}

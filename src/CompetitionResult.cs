/*
 * Holds one player's result for a competition level: rank, correct words, time, typing speeds and
 * the room it was played in.
 */
using System;
using UnityEngine;

[Serializable]
public class CompetitionResult
{
    public int level { get; set; }

    public int rank { get; set; }

    public int correctWords { get; set; }

    public int time { get; set; }

    public int wpm { get; set; }

    public int charactersPerMinute { get; set; }

    public string roomId { get; set; }

    public string roomName { get; set; }
}

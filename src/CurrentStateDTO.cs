/*
 * Holds a snapshot of a quiz round: question progress, the current question and its time, who has
 * answered, and the player scoreboard.
 */
using Brirovel.Common.DTO;
using System;
using System.Collections.Generic;

public class CurrentStateDTO
{
    public int TotalQuestion { get; set; }
    public int CurrentQuestion { get; set; }
    public Guid QuestionId { get; set; }
    public List<string> ListPlayerAnswered { get; set; }
    public string Question { get; set; }
    public float Time { get; set; }
    public bool IsAnswered { get; set; }

    public List<PlayerScoreBoard> ListPlayer { get; set; }
}

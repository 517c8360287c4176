/*
 * Names question kinds, with NONE first as the default value.
 */
using UnityEngine;
[System.Serializable]
public enum QuestionType
{
    NONE,
    CHOOSE, YESNO, FILL_BLANK, OPEN_QUESTION_TEAM, OPEN_QUESTION_INVIDUAL, PERSONAL_QUESTION , TEAM_QUESTION
}

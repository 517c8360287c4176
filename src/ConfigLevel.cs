/*
 * Serializable data shapes read from JSON. ConfigLevel holds one level's settings and untyped
 * question rows, and Questions is the typed form each row becomes. DataAPI and DataListAPI wrap
 * one item or a list with success, message and code, and OpenLevel carries a level id with star
 * and first-time fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigLevel
{
    public int Pass_number { get; set; }
    public int Question_number { get; set; }
    /// <summary>
    /// Each row is read as [question, time, answer] by ReadDataFormJson.GetDicQuestions.
    /// </summary>
    public object[][] Questions { get; set; }
    public int Rewards { get; set; }

}

[Serializable]
public class DataAPI<T>
{
    public bool success;
    public string message;
    public int code;
    public T data;
}

[Serializable]
public class DataListAPI<T>
{
    public bool success;
    public string message;
    public int code;
    public List<T> data;
}

[Serializable]
public class OpenLevel
{
    public string id;
    public int level_id;
    public bool is_first;
    public int level_star_total;
}

[Serializable]
public class Questions
{
    public Questions(string question, int time, string answear)
    {
        Question = question;
        Time = time;
        Answear = answear;
    }

    public string Question { get; set; }
    public int Time { get; set; }
    public string Answear { get; set; }

    public override string ToString()
    {
        return $"{Question} + {Time} + {Answear}";
    }
}

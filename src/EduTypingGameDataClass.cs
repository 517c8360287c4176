/*
 * Plain data holders for a balloon level: pass count, question count, rewards and timed questions.
 */
using System.Collections.Generic;

public class Question
{
    public string Content;
    public int Time;
    public string CorrentContent;
}

public class DataBalloon
{
    public int pass_number;
    public int question_number;
    public int rewards;
    public List<Question> questions;
}

/*
 * Serializable typing-progress data: each character entry holds a word made of one main part and a
 * list of sub parts, each with its own typed flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharTyping
{
    public WordClass Word = new WordClass();
    public bool IsTyped;
}

[Serializable]
public class WordClass
{
    public MainWordChar MainWordChar = new MainWordChar();
    public List<SubWordChar> SubWordCharList = new List<SubWordChar>();
}

[Serializable]
public class MainWordChar
{
    public string MainWord;
    public bool IsTyped;
}

[Serializable]
public class SubWordChar
{
    public string SubWord;
    public bool IsTyped;
}

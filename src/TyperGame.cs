/*
 * Runs a one-word typing drill. Each frame it reads a single typed character. If that character
 * matches the front of the remaining word, it strips it and redraws the text. Once every letter is
 * gone, it loads the same word again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TyperGame : MonoBehaviour
{
    /// <summary>
    /// Letters still to be typed. The text box always shows exactly this string.
    /// </summary>
    string remainingWord = string.Empty;

    public Text wordOutput;

    string currentWord = "Mẹ";

    void Start()
    {
        SetCurrentWord();
    }

    void SetCurrentWord()
    {
        SetRemainingWord(currentWord);
    }

    void SetRemainingWord(string newString)
    {
        remainingWord = newString;
        wordOutput.text = remainingWord;
    }

    void Update()
    {
        CheckInput();
    }

    void CheckInput()
    {
        if (Input.anyKeyDown)
        {
            string keysPressed = Input.inputString;

            // this means we pressed a key on the keyboard
            // and not just a control button (such as SHIFT).
            if (keysPressed.Length == 1)
            {
                EnterLetter(keysPressed);

                // Completion is checked after every accepted key, so the word refills as soon as
                // its last letter is typed.
                if (IsWordComplete())
                    SetCurrentWord();
            }
        }
    }

    void EnterLetter(string typedLetter)
    {
        if (IsCorrectLetter(typedLetter))
            RemoveLetter();
    }

    bool IsCorrectLetter(string letter)
    {
        // A letter matches only at index 0, so with "ab" left, typing "b" is ignored.
        return remainingWord.IndexOf(letter) == 0;
    }

    void RemoveLetter()
    {
        string newString = remainingWord.Remove(0, 1);
        SetRemainingWord(newString);
    }

    bool IsWordComplete()
    {
        return remainingWord.Length == 0;
    }
}

/*
 * Turns physical key presses into typing-practice progress and keycap colours. Each frame Update
 * polls six groups of keys. A press stores the key's KeyCode name in m_inputKeycap: letters as
 * lower or upper case, shifted digits and punctuation as symbol names such as "Exclaim". It then
 * calls DetectInputKeyCap, which advances the first unfinished entry of m_listChar, marks the
 * pressed keycap wrong if it differs from the expected string, and calls DetectWordHaveToType to
 * pick and highlight the next expected string and raise onWordHaveToTypeChanged. Backspace instead
 * rolls back the most recently started entry, and SetListChar loads a fresh set of entries and
 * resets all progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one shared typing state. Each row method writes m_inputKeycap just before
/// DetectInputKeyCap or the Backspace handler reads it, so the value only matters to the call that
/// follows that write.
/// </summary>
public class Keyboard : MonoBehaviour
{
    /// <summary>
    /// On-screen keycaps. Every colour change walks this whole list and finds keycaps by their
    /// KeyCapMain or KeyCapSub text. Only keycaps whose text has the same spelling as the names
    /// built here are ever found, e.g. "q", "Q", "Alpha1" or "Exclaim".
    /// </summary>
    [SerializeField] private List<Keycap> m_listKeyCaps;
    /// <summary>
    /// Name of the last key press as built by the row methods. It is compared with m_wordHaveToType
    /// by case-sensitive string comparison, so "q" and "Q" count as different keys.
    /// </summary>
    [SerializeField] private string m_inputKeycap;
    /// <summary>
    /// String expected next: the current entry's main word, its next untyped sub-word, or "Return"
    /// once no entry is unfinished. Only DetectWordHaveToType recomputes it.
    /// </summary>
    [SerializeField] private string m_wordHaveToType;

    #region isTyping
    /// <summary>
    /// Counts entries whose main word has been typed. It rises once per entry, not once per
    /// sub-word, and Backspace resets the entry at index m_indexChar - 1.
    /// </summary>
    [SerializeField]private int m_indexChar;
    /// <summary>
    /// Working copy of the practice entries, built by SetListChar, that holds all progress flags.
    /// Entries are worked through in list order, first unfinished entry first.
    /// </summary>
    [SerializeField] private List<CharTyping> m_listChar;
    [SerializeField] private TMP_InputField m_inputField;
    [SerializeField] private bool m_isTyping;
    #endregion

    /// <summary>
    /// Raised with the new expected string after every recomputation, including the "Return" case.
    /// </summary>
    public Action<string> onWordHaveToTypeChanged;
    // Start is called before the first frame update
    void Start()
    {
        // Any text change in the input field sets m_isTyping, and GetInputKey clears it at the end
        // of each poll.
        m_inputField.onValueChanged.AddListener((a) =>
        {
            InputFieldTyping();
        });
    }
    private void InputFieldTyping()
    {
        m_isTyping = true;
    }
    // Update is called once per frame
    private void Update()
    {
        GetInputKey();
    }
    /// <summary>
    /// Polls the groups in a fixed order. Each press found calls straight into the progress logic,
    /// so several keys pressed in one frame are applied one after another in this order.
    /// </summary>
    private void GetInputKey()
    {
        InputKeyRow1();
        InputKeyRow2();
        InputKeyRow3();
        InputKeyRow4();
        InputKeyRow5();
        InputKeyRow6();
        // Cleared after all groups are polled, whether or not any key was pressed.
        m_isTyping = false;
    }
    /// <summary>
    /// Function row. The chain is else-if, so at most one of Escape and F1 to F12 is reported per
    /// frame: the first pressed one in this order.
    /// </summary>
    private void InputKeyRow1()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_inputKeycap = KeyCode.Escape.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F1))
        {
            m_inputKeycap = KeyCode.F1.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F2))
        {
            m_inputKeycap = KeyCode.F2.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F3))
        {
            m_inputKeycap = KeyCode.F3.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F4))
        {
            m_inputKeycap = KeyCode.F4.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F5))
        {
            m_inputKeycap = KeyCode.F5.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F6))
        {
            m_inputKeycap = KeyCode.F6.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F7))
        {
            m_inputKeycap = KeyCode.F7.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F8))
        {
            m_inputKeycap = KeyCode.F8.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F9))
        {
            m_inputKeycap = KeyCode.F9.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F10))
        {
            m_inputKeycap = KeyCode.F10.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F11))
        {
            m_inputKeycap = KeyCode.F11.ToString();
            DetectInputKeyCap();
        }
        else if (Input.GetKeyDown(KeyCode.F12))
        {
            m_inputKeycap = KeyCode.F12.ToString();
            DetectInputKeyCap();
        }
    }
    /// <summary>
    /// Number row. Shift is tested with LeftShift only. While it is held, digits, minus, equals and
    /// backquote report the KeyCode name of their shifted symbol, e.g. Alpha1 gives "Exclaim", not
    /// "!". Both branches are else-if chains, so each branch reports at most one key per frame.
    /// </summary>
    private void InputKeyRow2()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            if(Input.GetKeyDown(KeyCode.BackQuote))
            {
                m_inputKeycap = KeyCode.Tilde.ToString();
                Debug.Log("~");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_inputKeycap = KeyCode.Exclaim.ToString();
                Debug.Log("!");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_inputKeycap = KeyCode.At.ToString();
                Debug.Log("@");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                m_inputKeycap = KeyCode.Hash.ToString();
                Debug.Log("#");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                m_inputKeycap = KeyCode.Dollar.ToString();
                Debug.Log("$");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                m_inputKeycap = KeyCode.Percent.ToString();
                Debug.Log("%");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                m_inputKeycap = KeyCode.Caret.ToString();
                Debug.Log("^");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                m_inputKeycap = KeyCode.Ampersand.ToString();
                Debug.Log("&");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                m_inputKeycap = KeyCode.Asterisk.ToString();
                Debug.Log("*");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                m_inputKeycap = KeyCode.LeftParen.ToString();
                Debug.Log("(");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                m_inputKeycap = KeyCode.RightParen.ToString();
                Debug.Log(")");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Minus))
            {
                m_inputKeycap = KeyCode.Underscore.ToString();
                Debug.Log("_");
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Equals))
            {
                m_inputKeycap = KeyCode.Plus.ToString();
                Debug.Log("+");
                DetectInputKeyCap();
            }

            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                // Backspace does not count as a typed key. It skips DetectInputKeyCap, so it is
                // never marked wrong, and it undoes the latest started entry instead.
                m_inputKeycap = KeyCode.Backspace.ToString();
                DetectWordHaveToTypeAfterReturn();
            }
        }
        else
        {
            // The unshifted number row reports plain KeyCode names such as "Alpha1", "Minus" or
            // "BackQuote".
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                Debug.Log("`");
                m_inputKeycap = KeyCode.BackQuote.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_inputKeycap = KeyCode.Alpha1.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_inputKeycap = KeyCode.Alpha2.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                m_inputKeycap = KeyCode.Alpha3.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                m_inputKeycap = KeyCode.Alpha4.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                m_inputKeycap = KeyCode.Alpha5.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                m_inputKeycap = KeyCode.Alpha6.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                m_inputKeycap = KeyCode.Alpha7.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                m_inputKeycap = KeyCode.Alpha8.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha9))
            {
                m_inputKeycap = KeyCode.Alpha9.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                m_inputKeycap = KeyCode.Alpha0.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Minus))
            {
                m_inputKeycap = KeyCode.Minus.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Equals))
            {
                m_inputKeycap = KeyCode.Equals.ToString();
                DetectInputKeyCap();
            }
            else if (Input.GetKeyDown(KeyCode.Backspace))
            {
                m_inputKeycap = KeyCode.Backspace.ToString();
                DetectWordHaveToTypeAfterReturn();
            }
        }
    }
    /// <summary>
    /// Top letter row. Unlike the rows above, each key has its own if, so two keys pressed in the
    /// same frame are both applied, in this order. LeftShift decides the case: KeyCode.Q.ToString()
    /// is "Q", so ToUpper keeps "Q" and ToLower gives "q".
    /// </summary>
    private void InputKeyRow3()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Shifted brackets report "LeftCurlyBracket" and "RightCurlyBracket".
            if (Input.GetKeyDown(KeyCode.LeftBracket))
            {
                m_inputKeycap = KeyCode.LeftCurlyBracket.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.RightBracket))
            {
                m_inputKeycap = KeyCode.RightCurlyBracket.ToString();
                DetectInputKeyCap();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                m_inputKeycap = KeyCode.Q.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                m_inputKeycap = KeyCode.W.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                m_inputKeycap = KeyCode.E.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                m_inputKeycap = KeyCode.R.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                m_inputKeycap = KeyCode.T.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                m_inputKeycap = KeyCode.Y.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                m_inputKeycap = KeyCode.U.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                m_inputKeycap = KeyCode.I.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                m_inputKeycap = KeyCode.O.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                m_inputKeycap = KeyCode.P.ToString().ToUpper();
                DetectInputKeyCap();
            }

        }
        else
        {
            // Tab is reported only when LeftShift is not held.
            if(Input.GetKeyDown(KeyCode.Tab))
            {
                m_inputKeycap = KeyCode.Tab.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                m_inputKeycap = KeyCode.Q.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                m_inputKeycap = KeyCode.W.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                m_inputKeycap = KeyCode.E.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                m_inputKeycap = KeyCode.R.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                m_inputKeycap = KeyCode.T.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                m_inputKeycap = KeyCode.Y.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                m_inputKeycap = KeyCode.U.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                m_inputKeycap = KeyCode.I.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                m_inputKeycap = KeyCode.O.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                m_inputKeycap = KeyCode.P.ToString().ToLower();
                DetectInputKeyCap();
            }
            if(Input.GetKeyDown(KeyCode.LeftBracket))
            {
                m_inputKeycap = KeyCode.LeftBracket.ToString();
                DetectInputKeyCap();
            }
            if(Input.GetKeyDown(KeyCode.RightBracket))
            {
                m_inputKeycap = KeyCode.RightBracket.ToString();
                DetectInputKeyCap();
            }
            if(Input.GetKeyDown(KeyCode.Return))
            {
                m_inputKeycap = KeyCode.Return.ToString();
                // Return finishes the whole list at once. Every entry is flagged typed before
                // DetectInputKeyCap runs, so that call advances nothing, compares "Return" against
                // the old expected string and then sets the expected string to "Return".
                // m_indexChar is not changed.
                foreach(var a in m_listChar)
                {
                    a.IsTyped = true;
                }
                DetectInputKeyCap();
                // Runs after DetectInputKeyCap has lit the Return keycap as expected, so it turns
                // that highlight off again. The match here ignores case.
                SetNormalWord(m_inputKeycap);
            }
        }
    }
    /// <summary>
    /// Home row, with the same per-key if pattern and LeftShift case rule as the top row. Shifted
    /// semicolon, quote and backslash report "Colon", "DoubleQuote" and "Pipe".
    /// </summary>
    private void InputKeyRow4()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {

            if(Input.GetKeyDown(KeyCode.Semicolon))
            {
                m_inputKeycap = KeyCode.Colon.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Quote))
            {
                m_inputKeycap = KeyCode.DoubleQuote.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Backslash))
            {
                m_inputKeycap = KeyCode.Pipe.ToString();
                DetectInputKeyCap();
            }


            if (Input.GetKeyDown(KeyCode.A))
            {
                m_inputKeycap = KeyCode.A.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                m_inputKeycap = KeyCode.S.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                m_inputKeycap = KeyCode.D.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                m_inputKeycap = KeyCode.F.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                m_inputKeycap = KeyCode.G.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                m_inputKeycap = KeyCode.H.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                m_inputKeycap = KeyCode.J.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                m_inputKeycap = KeyCode.K.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                m_inputKeycap = KeyCode.L.ToString().ToUpper();
                DetectInputKeyCap();
            }

        }
        else
        {
            // CapsLock is reported as a key of its own. It does not change the case of letters,
            // which depends only on LeftShift.
            if(Input.GetKeyDown(KeyCode.CapsLock))
            {
                m_inputKeycap = KeyCode.CapsLock.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                m_inputKeycap = KeyCode.A.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                m_inputKeycap = KeyCode.S.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                m_inputKeycap = KeyCode.D.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                m_inputKeycap = KeyCode.F.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                m_inputKeycap = KeyCode.G.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                m_inputKeycap = KeyCode.H.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                m_inputKeycap = KeyCode.J.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.K))
            {
                m_inputKeycap = KeyCode.K.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                m_inputKeycap = KeyCode.L.ToString().ToLower();
                DetectInputKeyCap();
            }

            if (Input.GetKeyDown(KeyCode.Semicolon))
            {
                m_inputKeycap = KeyCode.Semicolon.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Quote))
            {
                m_inputKeycap = KeyCode.Quote.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Backslash))
            {
                m_inputKeycap = KeyCode.Backslash.ToString();
                DetectInputKeyCap();
            }
        }
    }
    /// <summary>
    /// Bottom row. Shifted comma, period and slash report "Less", "Greater" and "Question"; the
    /// unshifted branch reports "Comma", "Period" and "Slash".
    /// </summary>
    private void InputKeyRow5()
    {

        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.Comma))
            {
                m_inputKeycap = KeyCode.Less.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Period))
            {
                m_inputKeycap = KeyCode.Greater.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Slash))
            {
                m_inputKeycap = KeyCode.Question.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                m_inputKeycap = KeyCode.Z.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                m_inputKeycap = KeyCode.X.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                m_inputKeycap = KeyCode.C.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                m_inputKeycap = KeyCode.V.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                m_inputKeycap = KeyCode.B.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                m_inputKeycap = KeyCode.N.ToString().ToUpper();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                m_inputKeycap = KeyCode.M.ToString().ToUpper();
                DetectInputKeyCap();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Z))
            {
                m_inputKeycap = KeyCode.Z.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                m_inputKeycap = KeyCode.X.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                m_inputKeycap = KeyCode.C.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                m_inputKeycap = KeyCode.V.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                m_inputKeycap = KeyCode.B.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                m_inputKeycap = KeyCode.N.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                m_inputKeycap = KeyCode.M.ToString().ToLower();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Comma))
            {
                m_inputKeycap = KeyCode.Comma.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Period))
            {
                m_inputKeycap = KeyCode.Period.ToString();
                DetectInputKeyCap();
            }
            if (Input.GetKeyDown(KeyCode.Slash))
            {
                m_inputKeycap = KeyCode.Slash.ToString();
                DetectInputKeyCap();
            }

            // RightShift is reported only as a plain key in the unshifted branch and never makes
            // letters upper case.
            if (Input.GetKeyDown(KeyCode.RightShift))
            {
                m_inputKeycap = KeyCode.RightShift.ToString();
                DetectInputKeyCap();
            }
        }
    }
    /// <summary>
    /// Modifier and space row, polled whether or not LeftShift is held. Each key has its own if, so
    /// all pressed keys here are applied.
    /// </summary>
    private void InputKeyRow6()
    {
        if (Input.GetKeyDown(KeyCode.LeftAlt))
        {
            m_inputKeycap = KeyCode.LeftAlt.ToString();
            DetectInputKeyCap();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            m_inputKeycap = KeyCode.Space.ToString();
            DetectInputKeyCap();
        }
        if (Input.GetKeyDown(KeyCode.RightAlt))
        {
            m_inputKeycap = KeyCode.RightAlt.ToString();
            DetectInputKeyCap();
        }
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            m_inputKeycap = KeyCode.RightControl.ToString();
            DetectInputKeyCap();
        }
    }
    #region Public
    /// <summary>
    /// Loads a new set of entries and restarts progress. It clears keycap colours, sets m_indexChar
    /// to 0 and rebuilds m_listChar from new objects, copying only the main-word and sub-word
    /// strings, so the caller's WordClass objects are only read. An empty list makes the expected
    /// string "Return" at once.
    /// </summary>
    public void SetListChar(List<WordClass> listChar)
    {
        foreach(var a in m_listKeyCaps)
        {
            a.SetNormalColor();
        }

        m_indexChar = 0;
        m_listChar.Clear();
        foreach(var a in listChar)
        {
            // The lines below reach directly into d.Word.MainWordChar and d.Word.SubWordCharList,
            // so a new CharTyping must already hold those objects, or a NullReferenceException is
            // thrown.
            var d = new CharTyping();
            d.IsTyped = false;
            d.Word.MainWordChar.IsTyped = false;
            d.Word.MainWordChar.MainWord = a.MainWordChar.MainWord;
            foreach(var b in a.SubWordCharList)
            {
                // Each sub-word gets its own SubWordChar with progress cleared, in the same order
                // as in the source entry.
                var c = new SubWordChar() 
                { 
                    IsTyped = false,
                    SubWord = b.SubWord,
                };
                d.Word.SubWordCharList.Add(c);
            }
            m_listChar.Add(d);
        }
        // Lights the first expected key and notifies listeners.
        DetectWordHaveToType();
    }
    #endregion
    #region function
    /// <summary>
    /// Picks the expected string. With no unfinished entry it is "Return". Otherwise it looks at
    /// the first unfinished entry: the main word if it is not typed yet, else the first untyped
    /// sub-word. If that entry has its main word and every sub-word typed, the previous value is
    /// kept. Example: main "a", subs "b" and "c", with "a" and "b" typed, gives "c".
    /// </summary>
    private void DetectWordHaveToType()
    {
        // An empty m_listChar also takes this branch.
        if (m_listChar.Where(x=>x.IsTyped == false).Count() == 0)
        {
            m_wordHaveToType = "Return";
            HighlightWordNeedToType(m_wordHaveToType);
        }
        else
        {
            foreach (var a in m_listChar)
            {
                if(a.IsTyped == false)
                {
                    if (a.Word.MainWordChar.IsTyped == false)
                    {
                        m_wordHaveToType = a.Word.MainWordChar.MainWord;
                    }
                    else
                    {
                        foreach (var b in a.Word.SubWordCharList)
                        {
                            if (b.IsTyped == false)
                            {
                                m_wordHaveToType = b.SubWord;
                                break;
                            }
                        }
                    }
                    HighlightWordNeedToType(m_wordHaveToType);
                    // Only the first unfinished entry is looked at.
                    break;
                }
            }
        }
        // Fires on both branches, so listeners also hear about "Return".
        onWordHaveToTypeChanged?.Invoke(m_wordHaveToType);
    }
    /// <summary>
    /// Applies one key press. It resets all keycap colours, advances the first unfinished entry by
    /// one step whatever key was pressed, marks the pressed keycap wrong if its name differs from
    /// the expected string, then recomputes the expected string. Progress does not depend on a
    /// match.
    /// </summary>
    private void DetectInputKeyCap()
    {
        foreach(var a in m_listKeyCaps)
        {
            a.SetNormalColor();
        }
        foreach(var a in m_listChar)
        {
            if(a.IsTyped == false)
            {
                // Entry without sub-words: one press types its main word and finishes the entry,
                // adding 1 to m_indexChar. If its main word is already typed but the entry is not,
                // the press changes nothing. The break stops at this entry either way.
                if(a.Word.SubWordCharList.Count <= 0)
                {
                    if(a.Word.MainWordChar.IsTyped ==  false)
                    {
                        a.Word.MainWordChar.IsTyped = true;
                        m_indexChar += 1;
                        a.IsTyped = true;
                    }
                    break;
                }
                else
                {
                    // Entry with sub-words: the first press types only the main word (m_indexChar
                    // + 1) and leaves the entry open, and each later press types the next
                    // sub-word. Example: main "a" with subs "b" and "c" takes three presses, and
                    // the entry is marked typed on the third.
                    if(a.Word.MainWordChar.IsTyped == false)
                    {
                        Debug.Log($"main is typed {a.Word.MainWordChar.MainWord}");
                        a.Word.MainWordChar.IsTyped = true;
                        m_indexChar += 1;
                        break;
                    }
                    Debug.Log($"Countinue to Sub {a.Word.MainWordChar.MainWord}");
                    foreach(var b in a.Word.SubWordCharList)
                    {
                        if(b.IsTyped == false)
                        {
                            Debug.Log(b.SubWord);
                            b.IsTyped = true;
                            break;
                        }
                    }
                    // The entry is finished only once every sub-word is typed. Until then the
                    // break keeps the next press on this entry.
                    bool isListCapCompleted = true;
                    foreach (var b in a.Word.SubWordCharList)
                    {
                        if (b.IsTyped == false)
                        {
                            isListCapCompleted = false;
                        }
                    }
                    if (isListCapCompleted == false)
                    {
                        break;
                    }
                    Debug.Log("acb");
                    a.IsTyped = true;
                    break;
                }
            }
        }

        #region enable action
        // Runs after progress has moved but before DetectWordHaveToType, so m_wordHaveToType still
        // holds the string expected when the key was pressed. Swapping these steps would compare
        // against the next expected string instead.
        if (m_inputKeycap != KeyCode.LeftControl.ToString())
        {
            // Ctrl+V (LeftControl held with "v") is never marked wrong. Any other press whose name
            // differs from the expected string paints the keycap with that name. Example: expected
            // "q" and pressed "w" marks the keycap whose KeyCapMain is "w".
            if (!(Input.GetKey(KeyCode.LeftControl) && m_inputKeycap == KeyCode.V.ToString().ToLower()) && m_inputKeycap.CompareTo(m_wordHaveToType) != 0)
            {
                HightlightWrongWord(m_inputKeycap, m_wordHaveToType);
            }
        }
        #endregion
        
        // Recomputing last means the correct colour is applied after the wrong colour, so a keycap
        // that gets both ends up correct.
        DetectWordHaveToType();
    }
    /// <summary>
    /// Backspace handler. It steps m_indexChar back by one, not below 0, and clears every flag of
    /// the entry at that index, i.e. the entry whose main word was typed most recently, finished or
    /// not. Example: entries 0 and 1 done and entry 2 partway (index 3) gives index 2 and a fully
    /// reset entry 2. A second Backspace resets entry 1.
    /// </summary>
    private void DetectWordHaveToTypeAfterReturn()
    {
        Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
        foreach (var a in m_listKeyCaps)
        {
            a.SetNormalColor();
        }
        if(m_indexChar > 0)
        {
            m_indexChar -= 1;
        }
        int index = m_indexChar;
        // With an empty list nothing is reset and the expected string is not recomputed, so all
        // keycaps stay in the normal colour.
        if(index < m_listChar.Count)
        {
            // The entry-level flag, the main-word flag and every sub-word flag are all cleared, so
            // the entry is typed again from its main word.
            m_listChar[index].IsTyped = false;
            m_listChar[index].Word.MainWordChar.IsTyped = false;
            foreach (var a in m_listChar[index].Word.SubWordCharList)
            {
                a.IsTyped = false;
            }
            DetectWordHaveToType();
        }
    }
    /// <summary>
    /// Paints expected keycaps with the correct colour. A string containing a space is treated as
    /// two keys: keycaps whose KeyCapMain equals the first or second part are lit, later parts are
    /// ignored and KeyCapSub is not checked. A string without a space matches either KeyCapMain or
    /// KeyCapSub.
    /// </summary>
    private void HighlightWordNeedToType(string word)
    {
        foreach (var a in m_listKeyCaps)
        {
            // The split is redone for each keycap but gives the same parts every time. Example: "A
            // B" yields "A" and "B".
            string[] splitWord = word.Split(' ');
            if(splitWord.Count() >= 2)
            {
                if (a.KeyCapMain.CompareTo(splitWord[0]) == 0)
                {
                    a.SetCorrectColor();
                }
                if (a.KeyCapMain.CompareTo(splitWord[1]) == 0)
                {
                    a.SetCorrectColor();
                }
            }   
            else if (a.KeyCapMain.CompareTo(word) == 0)
            {
                a.SetCorrectColor();
            }
            else if (a.KeyCapSub.CompareTo(word) == 0)
            {
                a.SetCorrectColor();
            }
        }
    }
    /// <summary>
    /// Paints with the wrong colour every keycap whose KeyCapMain equals the pressed name. A name
    /// that no keycap carries leaves nothing marked.
    /// </summary>
    private void HightlightWrongWord(string wrongWord, string correctWord)
    {
        foreach (var a in m_listKeyCaps)
        {
            if (a.KeyCapMain.CompareTo(wrongWord) == 0)
            {
                a.SetWrongColor();
            }
        }
    }
    /// <summary>
    /// Resets keycaps whose KeyCapMain matches the given name, ignoring case on both sides. It is
    /// used after Return to clear that key's highlight.
    /// </summary>
    private void SetNormalWord(string word)
    {
        foreach (var a in m_listKeyCaps)
        {
            if (a.KeyCapMain.ToLower().CompareTo(word.ToLower()) == 0)
            {
                a.SetNormalColor();
            }
        }
    }

    #endregion
}

/*
 * Drives a hint keyboard for the typing game that can be shown or hidden, and feeds it key data.
 * Awake hooks the Keyboard's word-changed event, so each new target word goes straight to
 * SuggestionHands.DetectFinger. Start wires the on and off buttons, which tween the keyboard image
 * and its content between a visible scale and a scale collapsed sideways. EnableSuggestionKeyboard
 * switches the whole content object on or off, separately from that tween state. OnChangeWord
 * walks a string one character at a time and turns each character into a WordClass. Each entry
 * names the main key press, with a LeftShift prefix where needed, plus any Telex follow-up keys,
 * and the finished list goes to Keyboard.SetListChar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// All serialized references must be assigned in the Inspector. No method here checks them for
/// null, so an empty m_keyboard makes Awake throw and an empty button field makes Start throw.
/// </summary>
public class SuggestionKeyboard : MonoBehaviour
{
    /// <summary>
    /// Only EnableSuggestionKeyboard switches this object, and only by changing its active state.
    /// The scale tweens act on m_keyboardImage and m_keyboardContent instead, so the on/off buttons
    /// and the enable switch control the keyboard independently of each other.
    /// </summary>
    [SerializeField] private GameObject m_content;

    /// <summary>
    /// The image and the content are always tweened together, with the same targets and the same
    /// 0.5 second duration, so they move in step. Changing the target or timing for one without the
    /// other makes the two layers drift apart visually.
    /// </summary>
    [SerializeField] private Transform m_keyboardImage;
    [SerializeField] private Transform m_keyboardContent;

    /// <summary>
    /// Receives every new target word unchanged through DetectFinger. This class never reads
    /// anything back from it.
    /// </summary>
    [SerializeField] private SuggestionHands m_hands;
    /// <summary>
    /// Used in two directions: its onWordHaveToTypeChanged event is the only trigger that reaches
    /// m_hands, and SetListChar is the only place the key lists built by OnChangeWord are sent.
    /// </summary>
    [SerializeField] private Keyboard m_keyboard;

    /// <summary>
    /// Only one of this pair is meant to be active at a time. ShowKeyboard leaves just m_offButton
    /// visible and HideKeyboard leaves just m_onButton, so the buttons' starting active states in
    /// the scene decide which action the player is offered first.
    /// </summary>
    [SerializeField] private Button m_onButton;
    [SerializeField] private Button m_offButton;

    /// <summary>
    /// Subscribing in Awake rather than Start means the handler is attached before any Start method
    /// runs for objects loaded together. A word raised by the keyboard during its own Start
    /// therefore still reaches the hands. The subscription is made once per instance, and enabling
    /// or disabling this component does not add or remove it.
    /// </summary>
    private void Awake()
    {
        // Holds a reference from the keyboard's event back to this component. That event is the
        // sole route by which target words reach m_hands.
        m_keyboard.onWordHaveToTypeChanged += OnWordHaveToTypeChanged;
    }

    /// <summary>
    /// Button wiring happens once per instance here. AddListener appends, so each button gets
    /// exactly one handler from this class.
    /// </summary>
    private void Start()
    {
        // Each click runs the full show or hide sequence. If ShowKeyboard runs while the keyboard
        // is already shown, it simply restarts the tween toward the same 0.75 scale.
        m_onButton.onClick.AddListener(ShowKeyboard);
        m_offButton.onClick.AddListener(HideKeyboard);
    }

    /// <summary>
    /// Swaps the buttons first, so the only action offered next is the opposite one, and then
    /// starts both scale tweens. The method returns at once; DOTween moves the scale to its target
    /// over the following 0.5 seconds.
    /// </summary>
    private void ShowKeyboard()
    {
        m_onButton.gameObject.SetActive(false);
        m_offButton.gameObject.SetActive(true);

        // DOKill stops any tween still running on this transform, for example a hide started 0.2
        // seconds earlier. Without it, the old hide and the new show would both write the scale
        // every frame, and the result would depend on their update order.
        m_keyboardImage.DOKill();
        // Vector2.one * 0.75f is (0.75, 0.75), so the shown state is three quarters of the
        // authored size on both axes. DOScale starts from the current scale, so a hide cut off
        // halfway at (0.3, 0.75) grows back from 0.3, not from 0.
        m_keyboardImage.DOScale(Vector2.one * 0.75f, 0.5f);

        // Repeats the kill-then-tween pattern for the content layer, so both layers start from
        // wherever they currently are and end together at (0.75, 0.75) after the same 0.5 seconds.
        m_keyboardContent.DOKill();
        m_keyboardContent.DOScale(Vector2.one * 0.75f, 0.5f);
    }

    /// <summary>
    /// Mirror of ShowKeyboard. The buttons are swapped back and both layers are tweened, this time
    /// to a scale collapsed horizontally. Both methods set both buttons explicitly, so calling
    /// either one twice in a row leaves the same button state.
    /// </summary>
    private void HideKeyboard()
    {
        m_offButton.gameObject.SetActive(false);
        m_onButton.gameObject.SetActive(true);

        m_keyboardImage.DOKill();
        // The target (0, 0.75) collapses only the horizontal axis and keeps the vertical axis at
        // the shown value, so the keyboard squeezes shut sideways over 0.5 seconds. ShowKeyboard
        // then only has to widen x from 0 back to 0.75, while y stays at 0.75 throughout.
        m_keyboardImage.DOScale(new Vector2(0, 0.75f), 0.5f);

        // Killed and tweened the same way as the image, so a fast sequence of on, off, on clicks
        // never leaves the content on a different scale from the image.
        m_keyboardContent.DOKill();
        m_keyboardContent.DOScale(new Vector2(0, 0.75f), 0.5f);
    }

    /// <summary>
    /// Entry point for other code. It only changes m_content's active state and leaves both button
    /// states and both transform scales untouched, so re-enabling shows the keyboard at whatever
    /// shown or hidden scale it last had.
    /// </summary>
    public void EnableSuggestionKeyboard(bool isEnable)
    {
        m_content.SetActive(isEnable);
    }

    /// <summary>
    /// Event handler bound in Awake. It passes the word on exactly as received and does not run it
    /// through OnChangeWord, so the hands get the raw text, including capitals and accented
    /// letters.
    /// </summary>
    private void OnWordHaveToTypeChanged(string word)
    {
        m_hands.DetectFinger(word);
    }

    /// <summary>
    /// Builds one WordClass per character of word, in the same order, and passes the whole list to
    /// m_keyboard.SetListChar in a single call at the end. Each character is tested against a fixed
    /// chain of exact, case-sensitive matches. The first match decides the entry, and anything
    /// unmatched falls through to the final branch. An empty string still sends an empty list; a
    /// null word throws as the foreach starts, before SetListChar is reached.
    /// </summary>
    private void OnChangeWord(string word)
    {
        // A new list is created on every call, so nothing from a previous word carries over into
        // this one.
        var wordList = new System.Collections.Generic.List<WordClass>();

        // Iterates UTF-16 chars, so an accented Vietnamese letter must arrive as a single
        // precomposed char to hit its branch. A letter written as a base letter followed by a
        // separate combining mark is seen as two chars, and each of them goes through the chain on
        // its own.
        foreach (var c in word)
        {
            // The only test done on a string rather than a char. A single space becomes the entry
            // "Space", the same text KeyCode.Space would print, so every MainWord in the list is
            // written as key names.
            if (c.ToString().CompareTo(" ") == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = "Space";
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('~') == 0)
            {
                var mWordClass = new WordClass();
                // Shifted symbols are encoded as two key names joined by one space, modifier
                // first: '~' becomes "LeftShift BackQuote". The modifier is always LeftShift in
                // this method, never RightShift, and the BackQuote key alone (for the backtick)
                // has no branch of its own.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.BackQuote.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('!') == 0)
            {
                var mWordClass = new WordClass();
                // The number-row symbols map onto Alpha1 through Alpha0 with LeftShift, following
                // the US layout. '!' gives "LeftShift Alpha1", '@' gives "LeftShift Alpha2", and
                // so on up to ')', which gives "LeftShift Alpha0". Digits themselves have no
                // branch and reach the final branch as "1", "2" and so on.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha1.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('@') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha2.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('#') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha3.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('$') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha4.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('%') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha5.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('^') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha6.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('&') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha7.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('*') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha8.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('(') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha9.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo(')') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Alpha0.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('_') == 0)
            {
                var mWordClass = new WordClass();
                // '_' and '-' share the Minus key, and only the shifted form carries the prefix:
                // "LeftShift Minus" here, against plain "Minus" for '-' a few branches below.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Minus.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('+') == 0)
            {
                var mWordClass = new WordClass();
                // KeyCode.Equals here is the enum member for the = key, and its name gives
                // "LeftShift Equals" for '+'. The plain '=' branch below stores just "Equals".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Equals.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('-') == 0)
            {
                var mWordClass = new WordClass();
                // Unshifted symbols store the bare KeyCode name, with no modifier and no space.
                // Since "Space" itself contains no space character, a space inside MainWord
                // appears exactly in the entries that carry LeftShift.
                mWordClass.MainWordChar.MainWord = KeyCode.Minus.ToString();

                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('=') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Equals.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('{') == 0)
            {
                var mWordClass = new WordClass();
                // '{' and '}' reuse the bracket keys with LeftShift. The key part keeps KeyCode's
                // capitalised spelling, "LeftBracket", and is not lowered the way letter names
                // are.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.LeftBracket.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('}') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.RightBracket.ToString();


                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('[') == 0)
            {
                var mWordClass = new WordClass();
                // '[' and ']' give "LeftBracket" and "RightBracket", the same key names that '{'
                // and '}' use after LeftShift above.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftBracket.ToString();;
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo(']') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.RightBracket.ToString();;
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Q') == 0)
            {
                var mWordClass = new WordClass();
                // Uppercase letters are spelled as LeftShift plus the lowercased key name.
                // KeyCode.Q.ToString() is "Q", which becomes "q", giving "LeftShift q". Lowering
                // keeps the letter part identical to what a lowercase 'q' produces through the
                // final branch, so shifted and plain letters name the same key the same way.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Q.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('W') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.W.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('E') == 0)
            {
                var mWordClass = new WordClass();
                // Same rule for 'E': "LeftShift e". The accented forms of e further down instead
                // use a bare "e" as their main key.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.E.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('R') == 0)
            {
                Debug.Log(c);
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.R.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('T') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.T.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Y') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Y.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('U') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.U.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('I') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.I.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('O') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.O.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('P') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.P.ToString().ToLower();
                wordList.Add(mWordClass);
            }else if (c.CompareTo(':') == 0)
            {
                var mWordClass = new WordClass();
                // ':' is the shifted Semicolon key and '"' is the shifted Quote key, giving
                // "LeftShift Semicolon" and "LeftShift Quote". Their plain partners ';' and the
                // apostrophe follow a few branches later.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Semicolon.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('\"') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Quote.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('|') == 0)
            {
                var mWordClass = new WordClass();
                // '|' sits on the Backslash key with LeftShift. The '\\' test further down is a
                // single backslash character and stores plain "Backslash".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Backslash.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo(';') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Semicolon.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('\'') == 0)
            {
                var mWordClass = new WordClass();
                // The apostrophe, written as an escaped char literal, maps to the unshifted Quote
                // key, "Quote".
                mWordClass.MainWordChar.MainWord = KeyCode.Quote.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('\\') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Backslash.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('A') == 0)
            {
                var mWordClass = new WordClass();
                // The letter branches follow keyboard rows rather than the alphabet, but the set
                // is complete. All 26 uppercase ASCII letters have their own branch, so none of
                // them reaches the final branch.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.A.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('S') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.S.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('D') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.D.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('F') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.F.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('G') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.G.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('H') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.H.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('J') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.J.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('K') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.K.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('L') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.L.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('<') == 0)
            {
                var mWordClass = new WordClass();
                // '<', '>' and '?' are the shifted forms of Comma, Period and Slash, giving
                // "LeftShift Comma", "LeftShift Period" and "LeftShift Slash".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Comma.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('>') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Period.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('?') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Slash.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo(',') == 0)
            {
                var mWordClass = new WordClass();
                // ',', '.' and '/' store only the bare key names "Comma", "Period" and "Slash".
                mWordClass.MainWordChar.MainWord = KeyCode.Comma.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('.') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Period.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('/') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Slash.ToString();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Z') == 0)
            {
                var mWordClass = new WordClass();
                // The bottom-row capitals Z to M complete the uppercase set, each built as
                // LeftShift plus the lowercase letter, for example "LeftShift z".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.Z.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('X') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.X.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('C') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.C.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('V') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.V.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('B') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.B.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('N') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.N.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('M') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.M.ToString().ToLower();
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('á') == 0)
            {
                var mWordClass = new WordClass();
                // From here the branches cover Vietnamese letters typed with Telex. The base
                // letter is the main key, and the extra keys go into SubWordCharList. 'á' becomes
                // main "a" with one sub key "s". The tone keys used throughout are s, f, r, x and
                // j.
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                // Every sub entry is created with IsTyped set to false, and this method never sets
                // it to true. A freshly built list therefore has no follow-up key marked as typed.
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('à') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ả') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ã') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ạ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ă') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                // 'ă' adds w after a for the breve. The same w is the sub key for the horn on 'ơ'
                // and 'ư', so the mark it stands for depends on the main key it follows.
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ắ') == 0)
            {
                var mWordClass = new WordClass();
                // Letters with both a shape mark and a tone get two sub entries, shape first and
                // tone second. 'ắ' is main "a" followed by "w" and then "s", the order in which
                // they are typed in Telex.
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                // The list order is the press order. Swapping these two Add calls would put the
                // tone key before the breve key in the list.
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ằ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẳ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẵ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ặ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ă') == 0)
            {
                var mWordClass = new WordClass();
                // For 'Ă' the Shift goes on the main key only, "LeftShift a", and the sub key
                // stays a bare lowercase "w". Only some capital accented letters have branches;
                // others, such as 'Á', fall through to the final branch and are stored as the
                // character itself.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('â') == 0)
            {
                var mWordClass = new WordClass();
                // Circumflex letters double the vowel. 'â' is main "a" with sub "a", so the same
                // key appears twice, once as the main key and once as a follow-up.
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ấ') == 0)
            {
                // 'ấ' combines the doubling with a tone: main "a", then subs "a" and "s", three
                // presses in total.
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ầ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẩ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẫ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ậ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ấ') == 0)
            {
                var mWordClass = new WordClass();
                // 'Ấ' follows the same pattern as 'ấ', with LeftShift added only to the main
                // entry: "LeftShift a", then "a", then "s".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ẩ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.A.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.A.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('đ') == 0)
            {
                var mWordClass = new WordClass();
                // 'đ' is typed as d twice: main "d" with one sub "d". It is the only consonant
                // given a sub key in this method; capital 'Đ' has no branch and goes to the final
                // branch.
                mWordClass.MainWordChar.MainWord = KeyCode.D.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.D.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('é') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('è') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẻ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẽ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ẹ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('É') == 0)
            {
                var mWordClass = new WordClass();
                // 'É' is "LeftShift e" followed by the tone key "s"; its lowercase partner 'é'
                // above differs only by the missing prefix.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ê') == 0)
            {
                var mWordClass = new WordClass();
                // 'ê' doubles e, the same way 'â' doubles a: main "e" with sub "e".
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ế') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                // 'ế' is main "e", subs "e" then "s". The circumflex doubling always comes before
                // the tone key.
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ề') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ể') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ễ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ệ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.E.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.E.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('í') == 0)
            {
                var mWordClass = new WordClass();
                // i has no shape variants, so the i and y branches never hold more than one sub
                // key: 'í' is "i" with just "s".
                mWordClass.MainWordChar.MainWord = KeyCode.I.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ì') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.I.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỉ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.I.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ĩ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.I.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ị') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.I.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ó') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ò') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỏ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('õ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ọ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ô') == 0)
            {
                var mWordClass = new WordClass();
                // 'ô' doubles o: main "o" with sub "o", the third vowel treated this way after a
                // and e.
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ố') == 0)
            {
                var mWordClass = new WordClass();
                // 'ố' is main "o", subs "o" then "s", three presses in all.
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ồ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ổ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỗ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ộ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ô') == 0)
            {
                var mWordClass = new WordClass();
                // 'Ô' shifts only the first press, "LeftShift o", and keeps the doubling sub key
                // as a plain "o".
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ố') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.O.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ơ') == 0)
            {
                var mWordClass = new WordClass();
                // 'ơ' takes w after o for the horn. Its tone variants that follow each add the
                // tone key as a second sub entry after "w".
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ớ') == 0)
            {
                var mWordClass = new WordClass();
                // 'ớ' is main "o", subs "w" then "s", which differs from 'ố' only in its first sub
                // key.
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ờ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ở') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỡ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ợ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ở') == 0)
            {
                var mWordClass = new WordClass();
                // 'Ở' is "LeftShift o", then "w", then "r". Among the capitals of o, only 'Ô', 'Ố'
                // and 'Ở' have branches.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.O.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ú') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ù') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ủ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ũ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ụ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ư') == 0)
            {
                var mWordClass = new WordClass();
                // 'ư' mirrors 'ơ' on the u key: main "u" with sub "w".
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ứ') == 0)
            {
                var mWordClass = new WordClass();
                // 'ứ' is main "u", subs "w" then "s". The shape key again comes before the tone
                // key.
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ừ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ử') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ữ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ự') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ư') == 0)
            {
                var mWordClass = new WordClass();
                // 'Ư' shifts only the main key, "LeftShift u", and keeps "w" unshifted.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('Ứ') == 0)
            {
                var mWordClass = new WordClass();
                // 'Ứ' is "LeftShift u", "w", "s", the capital counterpart of 'ứ'.
                mWordClass.MainWordChar.MainWord = KeyCode.LeftShift.ToString() + " " + KeyCode.U.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.W.ToString().ToLower()
                });
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ý') == 0)
            {
                var mWordClass = new WordClass();
                // y carries only tones here: 'ý' is main "y" with sub "s". The remaining y
                // branches swap in f, r, x or j.
                mWordClass.MainWordChar.MainWord = KeyCode.Y.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.S.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỳ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Y.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.F.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỷ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Y.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.R.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỹ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Y.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.X.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else if (c.CompareTo('ỵ') == 0)
            {
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = KeyCode.Y.ToString().ToLower();
                mWordClass.SubWordCharList.Add(new SubWordChar()
                {
                    IsTyped = false,
                    SubWord = KeyCode.J.ToString().ToLower()
                });
                wordList.Add(mWordClass);
            }
            else
            {
                // Fallback for every character no earlier branch matched: lowercase ASCII letters,
                // digits, the backtick, and any other character, accented or not. Each becomes an
                // entry whose main key is the character itself, so 'k' gives "k" and '7' gives
                // "7". Nothing is added to SubWordCharList here.
                var mWordClass = new WordClass();
                mWordClass.MainWordChar.MainWord = c.ToString();
                wordList.Add(mWordClass);
            }
        }

        // The list is handed over once, after every character has been converted. Because each
        // branch adds exactly one entry, it holds exactly word.Length entries. For "Tôi" that is
        // three: "LeftShift t"; "o" with sub "o"; and "i".
        m_keyboard.SetListChar(wordList);
    }
}

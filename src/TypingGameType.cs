/// <summary>
/// Names typing modes: competition or practice, each plain or certificate.
/// </summary>
public enum TypingGameType
{
    TYPING_COMPETITION, TYPING_PRACTICE, CERTIFICATE_COMPETITION, CERTIFICATE_PRACTICE
}

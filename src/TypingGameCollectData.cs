/*
 * Holds the typing game's session state on a singleton: game type, latest level, offline reward
 * and the certificate exam window. CheckTimeCertificateExam reports whether the current UTC time
 * lies inside that window.
 */
using Newtonsoft.Json;
using UnityEngine;

public class TypingGameCollectData : Singleton<TypingGameCollectData>
{
    public TypingGameType GameType { get; set; } = TypingGameType.TYPING_PRACTICE;
    public DraneTia.APIDataType.TimeCertificateExam TimeCertificateExam;
    public int LastestLevel { get; set; }
    public DraneTia.RewardTypingOffline RewardTypingOffline { get; set; }

    public bool CheckTimeCertificateExam()
    {
        Debug.LogError("TimeCertificateExam " + JsonConvert.SerializeObject(TimeCertificateExam));
        // There is no open window when nothing was stored or either bound is null or empty, so the
        // method returns false without parsing.
        if (TimeCertificateExam == null || TimeCertificateExam.startTime.IsNullOrEmpty() || TimeCertificateExam.endTime.IsNullOrEmpty())
        {
            return false;
        }
        System.DateTime startTime = System.DateTime.Parse(TimeCertificateExam.startTime);
        System.DateTime endTime = System.DateTime.Parse(TimeCertificateExam.endTime);
        // Both bounds are compared to DateTime.UtcNow as raw tick counts, so any conversion comes
        // only from how Parse reads the stored strings.
        long startTimeTicks = startTime.Ticks;
        long endTimeTicks = endTime.Ticks;
        long timeNowTicks = System.DateTime.UtcNow.Ticks;

        Debug.LogError("TimeNow " + System.DateTime.Now.ToString());

        // Both ends are exclusive. A current time exactly equal to startTime or endTime returns
        // false.
        if (timeNowTicks > startTimeTicks && endTimeTicks > timeNowTicks)
        {
            return true;
        }
        return false;
    }
}

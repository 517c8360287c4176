/*
 * Serializable data classes for a certificate test: the test's time setting and question list,
 * each question's fields, and reward and progress figures such as gold, experience, level, wpm and
 * accuracy.
 */
using System;
using System.Collections.Generic;
using Brirovel.Room;

namespace DraneTia
{
    [Serializable]
    public class CertificateData
    {
        public int timeSetting;
        /// <summary>
        /// The list stays null unless the deserializer or the caller fills it.
        /// </summary>
        public List<CertificateQuestion> questions;
    }

    [Serializable]
    public class RewardCertificate
    {
        public int  goldReward;
        public int expReward;
        public int totalGold;
        public int totalExp;
        public int level;
        public int expToNextLevel;
        public int wpm;
        public int accuracy;
    }

    [Serializable]
    public class CertificateQuestion
    {
        public string id;
        public int gameType;
        public string question;
        public string answer;
        public LanguageType language;
        public int level;
        public int timeToAnswer;
        public string externalId;
        /// <summary>
        /// Timestamps are kept as raw strings and are not parsed here.
        /// </summary>
        public string createdAt;
        public string updatedAt;
        public string deletedAt;
    }
}

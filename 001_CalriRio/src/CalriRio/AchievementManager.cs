using UnityEngine;

namespace CalriRio {
    /// <summary>
    /// Reports achievement progress to Game Center / Play Games; only a value above the best one
    /// reported so far is sent.
    /// </summary>
    public static class AchievementManager {
        #region Variables
        private const string PREF_PREFIX = "AchievementReported_";
        #endregion //Variables

        #region Methods
        public static void Report(Achievement achievement, int value) {
            string key = PREF_PREFIX + achievement;
            if (value <= PlayerPrefs.GetInt(key, 0)) return;

            PlayerPrefs.SetInt(key, value);
            Social.ReportProgress("achievement_" + achievement.ToString().ToLower(), value, null);
        }
        #endregion //Methods
    } //AchievementManager
}

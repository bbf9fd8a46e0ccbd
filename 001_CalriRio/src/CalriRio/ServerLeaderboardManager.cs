using System.Collections.Generic;
using GameServer;
using UnityEngine.Events;

namespace CalriRio {
    /// <summary>
    /// The endless mode's score boards on the game server, one per endless map.
    /// </summary>
    public static class ServerLeaderboardManager {
        #region Events
        public static event UnityAction<bool, List<GameServerScore>> leaderboardToggledEvent;
        #endregion //Events

        #region Methods
        private static string GetBoardName(int mapId) {
            return "endless_" + mapId;
        }

        /// <summary>
        /// The wave reached ranks first, stars break ties.
        /// </summary>
        public static void SubmitScore(int mapId, int starCount, int wave) {
            GameServerClient.SubmitScore(GetBoardName(mapId), ServerGameSave.instance.userId, wave, starCount);
        }

        /// <summary>
        /// Shows (with the current endless map's entries) or hides the board.
        /// </summary>
        public static void Toggle(bool doShow) {
            List<GameServerScore> scores = doShow
                    ? GameServerClient.GetScores(GetBoardName(EndlessManager.mapId))
                    : new List<GameServerScore>();
            if (leaderboardToggledEvent != null) leaderboardToggledEvent(doShow, scores);
        }
        #endregion //Methods
    } //ServerLeaderboardManager
}

using System.Collections.Generic;
using GameServer;
using UnityEngine;

namespace CalriRio {
    /// <summary>
    /// The copy of the game save on the game server, under an id made once per install.
    /// </summary>
    public class ServerGameSave {
        #region Variables
        private const string PREF_USER_ID = "ServerGameSaveUserId";

        private static ServerGameSave _instance;
        public static ServerGameSave instance {
            get { return _instance ?? (_instance = new ServerGameSave()); }
        }

        /// <summary>
        /// Made on first use and kept in PlayerPrefs, so a new install is a new player.
        /// </summary>
        public string userId {
            get {
                string id = PlayerPrefs.GetString(PREF_USER_ID, string.Empty);
                if (string.IsNullOrEmpty(id)) {
                    id = System.Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(PREF_USER_ID, id);
                }
                return id;
            }
        }
        #endregion //Variables

        #region Methods
        public void Upload(string key, string value) {
            GameServerClient.UploadSave(userId, key, value);
        }

        /// <summary>
        /// Repairs the local save: every value the server holds and the device lost is put back.
        /// </summary>
        public void CheckCorrupted() {
            Dictionary<string, string> missing = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in GameServerClient.DownloadSave(userId)) {
                if (!GameSaveManager.HasKey(pair.Key)) missing[pair.Key] = pair.Value;
            }
            Debug.LogFormat("ServerGameSave:CheckCorrupted - restored {0} value(s)", missing.Count);
            GameSaveManager.Restore(missing);
        }

        public override string ToString() {
            return "ServerGameSave(" + userId + ")";
        }
        #endregion //Methods
    } //ServerGameSave
}

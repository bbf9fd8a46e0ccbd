using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CalriRio {
    /// <summary>
    /// The player's progress kept in PlayerPrefs and copied to the game server (ServerGameSave).
    /// Global values belong to the device and are not copied.
    /// </summary>
    public static class GameSaveManager {
        #region Variables
        public const string PREF_PREFIX = "GameSave_";
        #endregion //Variables

        #region Events
        /// <summary>
        /// Raised when values came from the server, so holders of saved progress reload.
        /// </summary>
        public static event UnityAction gameSaveUpdatedEvent;
        #endregion //Events

        #region Methods
        public static int GetInt(string key, int defaultValue) {
            int value;
            return int.TryParse(GetString(key), out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value, SyncBehaviour syncBehaviour) {
            SetString(key, value.ToString(), false, syncBehaviour);
        }

        public static bool GetBool(string key, bool defaultValue, bool global = false) {
            string value = GetString(key);
            return value != null ? value == "1" : defaultValue;
        }

        public static void SetBool(string key, bool value, bool global, SyncBehaviour syncBehaviour) {
            SetString(key, value ? "1" : "0", global, syncBehaviour);
        }

        /// <summary>
        /// Stored as "key:value" pairs joined by commas; entries whose value does not read take
        /// defaultValue. No saved value gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, int> GetIntDictionary(string key, int defaultValue) {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            string value = GetString(key);
            if (string.IsNullOrEmpty(value)) return dict;

            foreach (string entry in value.Split(',')) {
                string[] pair = entry.Split(':');
                int id, count;
                if (!int.TryParse(pair[0], out id)) continue;
                dict[id] = pair.Length > 1 && int.TryParse(pair[1], out count) ? count : defaultValue;
            }
            return dict;
        }

        public static void SetIntDictionary(string key, Dictionary<int, int> dict, SyncBehaviour syncBehaviour) {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<int, int> pair in dict) {
                entries.Add(pair.Key + ":" + pair.Value);
            }
            SetString(key, string.Join(",", entries.ToArray()), false, syncBehaviour);
        }

        public static bool HasKey(string key) {
            return PlayerPrefs.HasKey(PREF_PREFIX + key);
        }

        /// <summary>
        /// Puts server values into the local save (ServerGameSave's repair) and tells the holders.
        /// </summary>
        public static void Restore(Dictionary<string, string> values) {
            foreach (KeyValuePair<string, string> pair in values) {
                PlayerPrefs.SetString(PREF_PREFIX + pair.Key, pair.Value);
            }
            if (values.Count > 0 && gameSaveUpdatedEvent != null) gameSaveUpdatedEvent();
        }

        private static string GetString(string key) {
            return PlayerPrefs.HasKey(PREF_PREFIX + key) ? PlayerPrefs.GetString(PREF_PREFIX + key) : null;
        }

        private static void SetString(string key, string value, bool global, SyncBehaviour syncBehaviour) {
            PlayerPrefs.SetString(PREF_PREFIX + key, value);
            if (!global) ServerGameSave.instance.Upload(key, value);
            if (syncBehaviour == SyncBehaviour.ForceSync) PlayerPrefs.Save();
        }
        #endregion //Methods
    } //GameSaveManager
}

/*
 * Stores int lists and string arrays in PlayerPrefs as single strings: ints joined by commas, and
 * strings each prefixed with their length. The int array and int list readers both go through
 * GetIntList.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace CalriRio
{
    /// <summary>
    /// Arrays in PlayerPrefs. A missing key reads as an empty array or list.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static void SetIntArray (string key, int[] values)
        {
            PlayerPrefs.SetString (key, string.Join (",", values));
        }

        public static int[] GetIntArray (string key)
        {
            return GetIntList (key).ToArray ();
        }

        public static void SetIntList (string key, List<int> values)
        {
            SetIntArray (key, values.ToArray ());
        }

        public static List<int> GetIntList (string key)
        {
            var list = new List<int> ();
            // A missing key reads as an empty string, whose split gives one empty entry that fails
            // to parse, so the list comes back empty; any other unreadable entry is skipped too.
            foreach (string s in PlayerPrefs.GetString (key).Split (',')) {
                int value;
                if (int.TryParse (s, out value)) {
                    list.Add (value);
                }
            }
            return list;
        }

        /// <summary>
        /// Each string is kept as "length:text", so the strings may hold any character.
        /// </summary>
        public static void SetStringArray (string key, string[] values)
        {
            var sb = new StringBuilder ();
            foreach (string s in values) {
                sb.Append (s.Length).Append (':').Append (s);
            }
            PlayerPrefs.SetString (key, sb.ToString ());
        }

        public static string[] GetStringArray (string key)
        {
            var list = new List<string> ();
            string data = PlayerPrefs.GetString (key);
            // Reads a length, a colon, then exactly that many characters: "3:a,b1:c" gives "a,b"
            // at i=0, then "c" from i=5, and i=8 ends the loop.
            for (int i = 0; i < data.Length;) {
                int colon = data.IndexOf (':', i);
                int length = int.Parse (data.Substring (i, colon - i));
                list.Add (data.Substring (colon + 1, length));
                i = colon + 1 + length;
            }
            return list.ToArray ();
        }
    }
}

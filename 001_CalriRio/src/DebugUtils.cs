/*
 * Builds one log line from any object, walking nested dictionaries and lists recursively.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public static class DebugUtils
{
    /// <summary>
    /// Logs the object, with the contents of dictionaries and lists written out.
    /// </summary>
    public static void Log (object obj, string label = null)
    {
        var sb = new StringBuilder ();
        if (!string.IsNullOrEmpty (label)) {
            sb.Append (label).Append ('=');
        }
        Append (sb, obj);
        Debug.Log (sb.ToString ());
    }

    private static void Append (StringBuilder sb, object obj)
    {
        // Strings are enumerable (of chars), so they are tested first to print as text; null and
        // other non-collections print through ToString.
        if (obj is string || !(obj is IEnumerable)) {
            sb.Append (obj == null ? "null" : obj.ToString ());
        } else if (obj is IDictionary) {
            sb.Append ('{');
            foreach (DictionaryEntry entry in (IDictionary)obj) {
                sb.Append (entry.Key).Append (": ");
                Append (sb, entry.Value);
                // Every entry, including the last, is followed by ", ", so a list of 1 and 2
                // prints as [1, 2, ].
                sb.Append (", ");
            }
            sb.Append ('}');
        } else {
            sb.Append ('[');
            foreach (object item in (IEnumerable)obj) {
                Append (sb, item);
                sb.Append (", ");
            }
            sb.Append (']');
        }
    }
}

// Stand-in for the Prime31 plugins: their logging helper.
using System.Collections;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		/// <summary>
		/// Logs the object with the contents of dictionaries, lists and reply objects written out.
		/// </summary>
		public static void logObject (object obj)
		{
			var sb = new StringBuilder ();
			Append (sb, obj);
			Debug.Log (sb.ToString ());
		}

		private static void Append (StringBuilder sb, object obj)
		{
			if (obj is IDictionary) {
				sb.Append ('{');
				foreach (DictionaryEntry entry in (IDictionary)obj) {
					sb.Append (entry.Key).Append (": ");
					Append (sb, entry.Value);
					sb.Append (", ");
				}
				sb.Append ('}');
			} else if (obj is IList) {
				sb.Append ('[');
				foreach (object item in (IList)obj) {
					Append (sb, item);
					sb.Append (", ");
				}
				sb.Append (']');
			} else if (obj is FacebookBaseDTO) {
				sb.Append (obj.GetType ().Name).Append ('{');
				foreach (var field in obj.GetType ().GetFields ()) {
					sb.Append (field.Name).Append (": ");
					Append (sb, field.GetValue (obj));
					sb.Append (", ");
				}
				sb.Append ('}');
			} else {
				sb.Append (obj == null ? "null" : obj.ToString ());
			}
		}
	}
}

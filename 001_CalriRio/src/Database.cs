using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A table read from Resources/Databases/&lt;table class name&gt;: a header line of public field
/// names, then one tab-separated row per line, each parsed into a new T.
/// </summary>
public abstract class Database<T> where T : Data, new ()
{
	protected List<T> _datas = new List<T> ();

	public List<T> datas {
		get { return _datas; }
	}

	public Database ()
	{
		string path = DatabaseManager.DIR_DATABASES + "/" + GetType ().Name;
		TextAsset textAsset = Resources.Load<TextAsset> (path);

		if (textAsset == null) {
			Debug.LogErrorFormat ("Database:Load - Missing data file: {0}", path);
		} else {
			Read (SimpleEncryptor.Decrypt (textAsset.bytes));
		}

		PostDatabaseRead ();
	}

	protected virtual void PostDatabaseRead ()
	{
	}

	/// <summary>
	/// The row under key, after the tables are loaded; an unknown key is logged and gives null.
	/// </summary>
	protected static T GetFromDict<TKey> (Dictionary<TKey, T> dict, TKey key, string caller)
	{
		DatabaseManager.Init ();

		T data;
		if (!dict.TryGetValue (key, out data)) {
			Debug.LogErrorFormat ("{0} - No data for {1}", caller, key);
		}
		return data;
	}

	private void Read (string text)
	{
		string[] lines = text.Replace ("\r", string.Empty).Split ('\n');
		if (lines.Length == 0) {
			return;
		}

		string[] header = lines [0].Split ('\t');
		FieldInfo[] fields = new FieldInfo[header.Length];
		for (int i = 0; i < header.Length; i++) {
			fields [i] = typeof(T).GetField (header [i].Trim (), BindingFlags.Public | BindingFlags.Instance);
			if (fields [i] == null) {
				Debug.LogWarningFormat ("Database:Read - {0} has no field '{1}'", typeof(T).Name, header [i]);
			}
		}

		for (int l = 1; l < lines.Length; l++) {
			if (lines [l].Trim ().Length == 0) {
				continue;
			}

			string[] cells = lines [l].Split ('\t');
			T data = new T ();
			for (int i = 0; i < fields.Length && i < cells.Length; i++) {
				if (fields [i] != null) {
					string context = string.Format ("{0} line {1} {2}", GetType ().Name, l + 1, fields [i].Name);
					fields [i].SetValue (data, DataUtils.Parse (cells [i].Trim (), fields [i].FieldType, context));
				}
			}
			_datas.Add (data);
		}
	}
}

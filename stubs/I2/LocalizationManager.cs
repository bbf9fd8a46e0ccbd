// Stand-in for I2 Localization: LocalizationManager (terms looked up in the table Resources/I2Languages, if shipped).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public delegate void OnLocalizeCallback();
		public static event OnLocalizeCallback OnLocalizeEvent;

		static readonly Dictionary<string, string> _languageCodes = new Dictionary<string, string> {
			{ "English", "en" }, { "Chinese (Simplified)", "zh-CN" }
		};
		static string _currentLanguage = "English";
		// Table rows: term, then one column per language named in the header.
		static List<string> _languages;
		static Dictionary<string, string[]> _terms;

		public static string CurrentLanguage {
			get { return _currentLanguage; }
			set {
				if (value == _currentLanguage) return;
				_currentLanguage = value;
				if (OnLocalizeEvent != null) OnLocalizeEvent();
			}
		}

		public static string CurrentLanguageCode {
			get {
				string code;
				return _languageCodes.TryGetValue(_currentLanguage, out code) ? code : "en";
			}
		}

		// Null when the term or its translation for the current language is missing.
		public static string GetTranslation(string Term)
		{
			LoadTable();
			string[] row;
			int column = _languages.IndexOf(_currentLanguage);
			if (column < 0 || !_terms.TryGetValue(Term, out row) || column >= row.Length || row[column].Length == 0) return null;
			return row[column];
		}

		static void LoadTable()
		{
			if (_terms != null) return;
			_languages = new List<string>();
			_terms = new Dictionary<string, string[]>();
			TextAsset table = Resources.Load<TextAsset>("I2Languages");
			if (table == null) return;
			string[] lines = table.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			if (lines.Length == 0) return;
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < header.Length; i++) _languages.Add(header[i]);
			for (int i = 1; i < lines.Length; i++) {
				string[] cells = lines[i].Split('\t');
				_terms[cells[0]] = cells.Length > 1 ? cells[1..] : new string[0];
			}
		}
	}
}

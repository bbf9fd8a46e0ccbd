/*
 * Indexes the card table by id and by rank once it is read, and keeps the whole list for group and
 * rarity queries. The static queries other than GetData call DatabaseManager.Init first, so the
 * table is loaded before they read it. The battle deck is a list of card ids kept in PlayerPrefs
 * through PlayerPrefsX.
 */
using System.Collections.Generic;
using System.Linq;
using CalriRio;
using UnityEngine;

public class CardDatabase : Database<CardData>
{
	private const string PREF_SELECTED_CARDS = "SelectedCards";
	private const int DEFAULT_SELECTED_CARD_COUNT = 3;

	private static Dictionary<int, CardData> _dataDict = new Dictionary<int, CardData> ();
	private static Dictionary<int, List<CardData>> _rankDict = new Dictionary<int, List<CardData>> ();
	private static List<CardData> _allDatas = new List<CardData> ();

	protected override void PostDatabaseRead ()
	{
		// _allDatas is assigned the same list as _datas, not a copy.
		_allDatas = _datas;
		foreach (CardData data in _datas) {
			_dataDict [data.id] = data;
			if (!_rankDict.ContainsKey (data.rank)) {
				_rankDict.Add (data.rank, new List<CardData> ());
			}
			_rankDict [data.rank].Add (data);
		}
	}

	public static CardData GetData (int id)
	{
		return GetFromDict (_dataDict, id, "CardDatabase:GetData");
	}

	public static bool ContainsRank (int rank)
	{
		DatabaseManager.Init ();
		return _rankDict.ContainsKey (rank);
	}

	public static List<CardData> GetDatasByRank (int rank)
	{
		DatabaseManager.Init ();

		List<CardData> datas;
		// An unknown rank leaves datas null, so the caller gets null rather than an empty list.
		_rankDict.TryGetValue (rank, out datas);
		return datas;
	}

	public static int GetMaxRank (int group)
	{
		DatabaseManager.Init ();
		// DefaultIfEmpty keeps Max from throwing: a group with no cards gives 0, and one with
		// ranks 1, 2 and 3 gives 3.
		return _allDatas.Where (d => d.group == group).Select (d => d.rank).DefaultIfEmpty (0).Max ();
	}

	/// <summary>
	/// Null when no card has that rarity.
	/// </summary>
	public static CardData GetRandomCardDataByRarity (Rarity rarity)
	{
		DatabaseManager.Init ();

		List<CardData> datas = _allDatas.FindAll (d => d.rarity == rarity);
		if (datas.Count == 0) {
			Debug.LogErrorFormat ("CardDatabase:GetRandomCardDataByRarity - No card of {0}", rarity);
			return null;
		}
		return datas [RandomUtils.Range (0, datas.Count)];
	}

	#region Battle deck

	/// <summary>
	/// The player's battle deck; before any save it is the first cards of the table.
	/// </summary>
	public static int[] GetSelectedCards ()
	{
		List<int> ids = PlayerPrefsX.GetIntList (PREF_SELECTED_CARDS);
		// With no saved deck, the first three table rows are used, and they are not saved.
		if (ids.Count == 0) {
			DatabaseManager.Init ();
			ids = _allDatas.Take (DEFAULT_SELECTED_CARD_COUNT).Select (d => d.id).ToList ();
		}
		return ids.ToArray ();
	}

	public static void AddSelectedCard (int id)
	{
		List<int> ids = GetSelectedCards ().ToList ();
		if (ids.Contains (id)) {
			return;
		}
		ids.Add (id);
		SaveSelectCards (ids.ToArray ());
	}

	public static void SaveSelectCards (int[] ids)
	{
		PlayerPrefsX.SetIntList (PREF_SELECTED_CARDS, ids.ToList ());
	}

	#endregion
}

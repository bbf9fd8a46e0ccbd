using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Card machine: a draw gives one random card. Basic draws common cards, Advance rare or better,
/// the video reward any card.
/// </summary>
public static class CardMachineManager
{
	public static event UnityAction<CardItem> cardDrawnEvent;

	public static void DrawFromShop (CardMachineType machineType)
	{
		List<CardData> datas = DatabaseManager.GetDatas<CardData> ().FindAll (d =>
			machineType == CardMachineType.RewardVideoReward
			|| (machineType == CardMachineType.Basic ? d.rarity == Rarity.Common : d.rarity != Rarity.Common));

		if (datas.Count == 0) {
			Debug.LogErrorFormat ("CardMachineManager:DrawFromShop - No card for {0}", machineType);
			return;
		}

		CardItem cardItem = new CardItem (datas [Random.Range (0, datas.Count)]);
		RewardManager.ReceivedReward (cardItem);

		if (cardDrawnEvent != null) {
			cardDrawnEvent (cardItem);
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

public static class GiftManager {
	private const int COIN_AMOUNT = 500;
	private const float CHANCE_GEM = 0.1f;
	private const int GEM_AMOUNT = 4;
	private const float CHANCE_CONSUMABLE = 0.1f;
	private const int CONSUMABLE_AMOUNT = 1;
	private const float CHANCE_RESOURCE = 0.1f;
	private const int RESOURCE_AMOUNT = 10;
	private const float CHANCE_RARE_CARD = 0.05f;

	public static BaseItem giftItem;
	private const int FREE_GIFT_EVERY_SECONDS = 300;

	private const string PREF_NEXT_GIFT_DATETIME = "NextGiftDateTime";
	private static DateTime _nextGiftDateTime;

	static GiftManager() {
		_nextGiftDateTime = DateTimeUtils.GetPlayerPrefs(PREF_NEXT_GIFT_DATETIME, DateTimeUtils.Now());
	}

	public static void OpenGift() {
		if ( giftItem != null ) {
			RewardManager.ReceivedReward(giftItem);
			giftItem = null;
		}
	}

	public static void ResetNextGiftDateTime() {
		SetNextGiftDateTime(FREE_GIFT_EVERY_SECONDS);
	}

	private static void SetNextGiftDateTime(double seconds) {
		_nextGiftDateTime = DateTimeUtils.Now().AddSeconds(seconds);
		DateTimeUtils.SetPlayerPrefs(PREF_NEXT_GIFT_DATETIME, _nextGiftDateTime);
	}

	public static TimeSpan GetNextGiftTimeSpan() {
		if ( DateTimeUtils.IsPast(_nextGiftDateTime) ) {
			SetGift();
			return TimeSpan.Zero;
		}
		return DateTimeUtils.GetTimeSpanFromNow(_nextGiftDateTime);
	}

	public static void SetGift() {
		float random = RandomUtils.Value();

		#if NOVIDEO
		if ( CHANCE_RARE_CARD >= random ) {
		#else
		//稀有卡機率
		if ( CHANCE_RARE_CARD >= random) {
		#endif
			List<CardData> cardDatas = new List<CardData>();

			foreach ( int rank in Constants.RARE_CARD_RANK_LIST ) {
				if ( !CardDatabase.ContainsRank(rank) ) {
					continue;
				}
				List<CardData> datas = CardDatabase.GetDatasByRank(rank);
				if ( datas != null && datas.Count > 0 ) {
					cardDatas.AddRange(datas);
				}
			}

			CardData data = null;
			if ( cardDatas.Count > 0 ) {
				int index = RandomUtils.Range(0, cardDatas.Count);
				data = cardDatas[index];
			} else {
				data = CardDatabase.GetRandomCardDataByRarity(Rarity.Rare);
			}

			giftItem = new CardItem(data);
		} 

		#if NOVIDEO
		else if (CHANCE_RESOURCE + CHANCE_RARE_CARD >= random){
		#else
		else if (CHANCE_RESOURCE + CHANCE_RARE_CARD >= random){
		#endif
			random = RandomUtils.Value();
			ResourceData.ResourceType resourceType = ResourceData.ResourceType.Wood;
			if ( random <= 0.33f ) {
				resourceType = ResourceData.ResourceType.Metal;
			} else if ( random <= 0.66f ) {
				resourceType = ResourceData.ResourceType.Stone;
			}
			giftItem = new ResourceItem(ResourceDatabase.GetData(resourceType), RESOURCE_AMOUNT);
		}
		#if NOVIDEO
		else if ( CHANCE_CONSUMABLE + CHANCE_RESOURCE + CHANCE_RARE_CARD >= random ) {
		#else
		else if ( CHANCE_CONSUMABLE + CHANCE_RESOURCE + CHANCE_RARE_CARD>= random ) {
		#endif
			random = RandomUtils.Value();
			ConsumableType type = ConsumableType.Repair;
			if ( random <= 0.3f ) {
				type = ConsumableType.Meteor;
			} else if ( random <= 0.6f ) {
				type = ConsumableType.Lightning;
			}
			giftItem = new ConsumableItem(ConsumableDatabase.GetData(type), CONSUMABLE_AMOUNT);
		}
		#if NOVIDEO
		else if ( CHANCE_GEM + CHANCE_CONSUMABLE + CHANCE_RESOURCE + CHANCE_RARE_CARD >= random ) {
		#else
		else if ( CHANCE_GEM + CHANCE_CONSUMABLE + CHANCE_RESOURCE + CHANCE_RARE_CARD >= random ) {
		#endif
			giftItem = new BaseItem(ItemType.Gem, GEM_AMOUNT);
		} 
		else {
			giftItem = new BaseItem(ItemType.Coin, COIN_AMOUNT);
		}
	}
}

/*
 * A card slot for an in-game helper item: it costs no coins, shows how many uses remain, and asks
 * the tower UI to remove it once all are used.
 */
using UnityEngine;

public class ExtraCardSlot : CardSlot
{
    InGameHelperItem inGameItem;

    public override void InitSlot(BaseItem item)
    {
        // Any other item type leaves the slot uninitialised.
        if (!(item is InGameHelperItem)) return;

        inGameItem = (InGameHelperItem)item;
        _item = inGameItem.rewardItem;

        CardData cardData = cardItem.data;

        _coinRequire = 0;
        _priceIncrement = 0f;
        _tower = cardData.towerPrefab;
        _icon.mainTexture = cardData.texture;

        SetStars(cardData.rank, cardData.GetMaxRank());

        _priceLabel.text = string.Format("x{0}", inGameItem.amount);

        // Coin changes re-run SetAvailable as for a paid slot, but availability here depends only
        // on remaining uses.
        CoinSystem.coinChangedEvent += SetAvailable;

        _tweenRotation = _tickIconGO.GetComponent<TweenRotation>();

        SetUsage(0);
    }

    protected override void SetUsage(int amount = 0)
    {
        _usage = amount;
        _priceLabel.text = string.Format("x{0}", inGameItem.amount - _usage);

        SetAvailable();
    }

    protected override void SetAvailable()
    {
        // Example: amount 3 with usage 3 makes the slot unavailable and it is destroyed at once.
        _isAvailable = inGameItem.amount > _usage;

        if (!_isAvailable)
            UITowerControl.DestroySlot(this);
    }
}

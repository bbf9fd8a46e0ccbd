/*
 * Holds a serializable array of items and credits its coin and gem items to the player when
 * claimed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Reward
{
    [SerializeField]
    private Item[] _items;

    public Reward()
    {
        _items = new Item[0];
    }

    public Reward(Item[] items)
    {
        _items = items;
    }

    /// <summary>
    /// ToArray copies the list, so later changes to the list don't affect the reward. The array
    /// constructor instead keeps the caller's array.
    /// </summary>
    public Reward(List<Item> items) : this(items.ToArray())
    {
    }

    public Reward(Item item) : this(new Item[] { item })
    {
    }

    public Item[] items
    {
        get { return _items; }
    }

    public int count
    {
        get { return _items == null ? 0 : _items.Length; }
        set
        {
            _items = items.Resize(value);
        }
    }

    public void Claim()
    {
        // Only coin and gem items are credited; all other item types are ignored.
        foreach (var item in _items)
        {
            switch (item.itemType)
            {
                case ItemType.Coin:
                    CurrencyManager.AddCoins(item.amount);
                    break;
                case ItemType.Gem:
                    CurrencyManager.AddGems(item.amount);
                    break;
            }
        }
    }
}

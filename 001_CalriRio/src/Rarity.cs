/*
 * Four rarity tiers numbered explicitly from zero to three, with Common as zero.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public enum Rarity
{
    Common = 0,
    Rare = 1,
    Epic = 2,
    Legendary = 3
}

using UnityEngine;

public class CardData : Data
{
	public enum PlacementType
	{
		TopBlock,
		SideBlock,
		Path,
		AnyBlock
	}

	/// <summary>
	/// Cards of one group are the ranks of one tower; a master card buffs a whole group.
	/// </summary>
	public int group;
	public int rank;
	public Rarity rarity;
	public PlacementType placementType;
	public int buildCost;
	public float costIncrement;
	public float range;
	public int damage;
	public GameObject towerPrefab;
	public Texture texture;

	public int GetMaxRank ()
	{
		return CardDatabase.GetMaxRank (group);
	}
}

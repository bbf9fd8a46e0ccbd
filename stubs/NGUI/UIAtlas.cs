// Stand-in for NGUI: UIAtlas, a named set of sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>
	/// The sprite of that name, or null when the atlas has none.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}

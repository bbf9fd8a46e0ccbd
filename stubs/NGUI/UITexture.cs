// Stand-in for NGUI: UITexture, a widget showing one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}

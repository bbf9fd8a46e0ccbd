// Stand-in for NGUI: UISprite, a widget showing one sprite of an atlas.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override void MakePixelPerfect()
	{
		UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite != null)
		{
			width = sprite.width;
			height = sprite.height;
		}
		base.MakePixelPerfect();
	}
}

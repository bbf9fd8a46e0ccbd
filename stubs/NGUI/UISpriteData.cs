// Stand-in for NGUI: UISpriteData, one named sprite of an atlas.
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

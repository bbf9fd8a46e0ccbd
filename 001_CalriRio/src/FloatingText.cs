/// <summary>
/// A short message shown by FloatingTextManager for a while.
/// </summary>
public class FloatingText
{
	public string text;
	public FloatingTextPosition position = FloatingTextPosition.Middle;
	public float duration = 2f;

	public void Show()
	{
		FloatingTextManager.Show(this);
	}
}

/// <summary>
/// Its values index FloatingTextManager's labels: Top 0, Middle 1.
/// </summary>
public enum FloatingTextPosition
{
	Top,
	Middle
}

/// <summary>
/// Spending tier from the real money paid so far.
/// </summary>
public enum Tier
{
	Starter,
	T3,
	T2,
	T1
}

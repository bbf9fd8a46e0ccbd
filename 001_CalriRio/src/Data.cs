/// <summary>
/// Base of every table row: a Database fills one per data line by public field name.
/// </summary>
public class Data
{
	public int id;
	public string name;

	public override string ToString ()
	{
		return string.Format ("[{0}: id={1}, name={2}]", GetType ().Name, id, name);
	}
}

// Stand-in for NGUI: UILabel, a text widget (text kept, not drawn).
public class UILabel : UIWidget
{
	public string text = "";
}

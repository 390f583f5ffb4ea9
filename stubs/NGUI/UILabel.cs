// Stand-in for NGUI's UILabel: a text widget (text kept, not drawn).
public class UILabel : UIWidget
{
	string mText = "";

	/// <summary>Null reads back as an empty string, as in NGUI.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

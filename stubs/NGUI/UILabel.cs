// Stand-in for NGUI UILabel: holds its text.
public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

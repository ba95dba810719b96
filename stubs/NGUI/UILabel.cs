// Stand-in for NGUI's UILabel: it keeps its text (null is kept as "", as NGUI does).
public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

// Stands in for NGUI's UILabel: keeps its text (and colour, from UIWidget).
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}

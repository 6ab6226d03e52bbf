// Stands in for NGUI's UIWidget: keeps its colour; its draw call is the one of the UIPanel above it, if any.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	UIDrawCall mDrawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
	}

	/// <summary>
	/// Null until a UIPanel above draws the widget.
	/// </summary>
	public UIDrawCall drawCall
	{
		get
		{
			if (mDrawCall == null)
			{
				UIPanel panel = GetComponentInParent<UIPanel>();
				if (panel != null)
					mDrawCall = panel.drawCall;
			}
			return mDrawCall;
		}
	}
}

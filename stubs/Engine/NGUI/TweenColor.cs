// Stands in for NGUI's TweenColor: moves the UIWidget colour on its object from where it is to a colour over a
// duration (Time.deltaTime), then calls onFinished. The onFinished list is kept across Begin calls, as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	public Color value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : Color.white;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.color = value;
		}
	}

	void Update()
	{
		mFactor += Time.deltaTime / duration;
		if (mFactor < 1f)
		{
			value = Lerp(from, to, mFactor);
			return;
		}
		value = to;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	static Color Lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}

	/// <summary>
	/// Starts (or restarts) the object's colour tween from its current colour.
	/// </summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = NGUITools.AddMissingComponent<TweenColor>(go);
		comp.from = comp.value;
		comp.to = color;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}

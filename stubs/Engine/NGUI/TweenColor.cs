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
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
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
	/// Starts (or restarts) the object's colour tween from its current colour. A duration of 0 or less sets
	/// the colour at once without calling onFinished, as NGUI does.
	/// </summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp == null)
			comp = go.AddComponent<TweenColor>();
		comp.from = comp.value;
		comp.to = color;
		comp.duration = duration;
		comp.mFactor = 0f;
		if (duration <= 0f)
		{
			comp.value = color;
			comp.enabled = false;
			return comp;
		}
		comp.enabled = true;
		return comp;
	}
}

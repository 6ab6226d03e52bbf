// Stands in for NGUI's UISlider: keeps its value (0..1).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

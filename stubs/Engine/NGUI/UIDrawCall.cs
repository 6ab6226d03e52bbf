// Stands in for NGUI's UIDrawCall: holds the render queue its panel draws at.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public int renderQueue { get; set; }
}

// Stands in for NGUI's UIScrollView: there is no layout, so resetting the scroll position has nothing to move.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

// Stands in for NGUI's UIGrid: there is no layout, so repositioning the children has nothing to move.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}

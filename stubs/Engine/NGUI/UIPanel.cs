// Stands in for NGUI's UIPanel: the starting render queue and the one draw call its widgets share.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int startingRenderQueue = 3000;

	UIDrawCall mDrawCall;

	public UIDrawCall drawCall
	{
		get
		{
			if (mDrawCall == null)
				mDrawCall = NGUITools.AddMissingComponent<UIDrawCall>(gameObject);
			mDrawCall.renderQueue = startingRenderQueue;
			return mDrawCall;
		}
	}
}

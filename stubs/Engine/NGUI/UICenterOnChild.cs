// Stands in for NGUI's UICenterOnChild: keeps the centred child and calls onCenter then onFinished when centring.
using System;
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public Action onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;
		if (onCenter != null)
			onCenter(mCenteredObject);
		if (onFinished != null)
			onFinished();
	}
}

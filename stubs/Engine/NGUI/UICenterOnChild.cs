// Stands in for NGUI's UICenterOnChild: centring on a child calls onCenter with it, then onFinished.
using System;
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public Action onFinished;

	public void CenterOn(Transform target)
	{
		if (onCenter != null)
			onCenter(target.gameObject);
		if (onFinished != null)
			onFinished();
	}
}

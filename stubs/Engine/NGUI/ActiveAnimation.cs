// Stands in for NGUI's ActiveAnimation: plays an Animation and calls onFinished once it stops playing.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class ActiveAnimation : MonoBehaviour
{
	/// <summary>
	/// Filled by the caller after Play; each callback is called once when the animation stops, then the list is
	/// emptied (Play empties it too, so a reused component does not carry old listeners).
	/// </summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Animation mAnim;

	void Update()
	{
		if (mAnim != null && mAnim.isPlaying)
			return;
		enabled = false;
		List<EventDelegate> finished = new List<EventDelegate>(onFinished);
		onFinished.Clear();
		EventDelegate.Execute(finished);
	}

	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		ActiveAnimation aa = NGUITools.AddMissingComponent<ActiveAnimation>(anim.gameObject);
		aa.mAnim = anim;
		aa.onFinished.Clear();
		anim.Play();
		aa.enabled = true;
		return aa;
	}
}

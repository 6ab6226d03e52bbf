// Stands in for DOTween's DG.Tweening.DOTween: the global time scale and the runner that advances every live tween
// once a frame (UnityEngine.EngineLoop.OnFrame) by Time.deltaTime * timeScale.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static float timeScale = 1f;

		static List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static void Add(Tween tween)
		{
			if (!hooked)
			{
				hooked = true;
				EngineLoop.OnFrame += Update;
			}
			tweens.Add(tween);
		}

		static void Update()
		{
			float deltaTime = Time.deltaTime * timeScale;
			Tween[] live = tweens.ToArray();
			for (int i = 0; i < live.Length; i++)
			{
				Tween tween = live[i];
				if (tween.isComplete)
					continue;
				// A destroyed target ends its tweens silently.
				if (tween.target == null)
				{
					tweens.Remove(tween);
					continue;
				}
				if (tween.Advance(deltaTime))
				{
					tweens.Remove(tween);
					tween.Complete();
				}
			}
		}

		/// <summary>
		/// Completes at once every live tween on the target: end value set and OnComplete called.
		/// </summary>
		public static void Complete(object target)
		{
			Tween[] live = tweens.ToArray();
			for (int i = 0; i < live.Length; i++)
			{
				if (ReferenceEquals(live[i].target, target))
				{
					tweens.Remove(live[i]);
					live[i].Complete();
				}
			}
		}
	}
}

// Stands in for DOTween's DG.Tweening.Tween, Tweener, TweenCallback and Ease: one tween of a Transform value.
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Taken by SetEase only; every tween moves linearly.
	/// </summary>
	public enum Ease
	{
		InElastic,
	}

	public class Tween
	{
		public Transform target;
		public float duration;
		public float elapsed;
		public TweenCallback onComplete;
		public bool isComplete;

		/// <summary>
		/// Sets the value for a position 0..1 through the tween.
		/// </summary>
		protected virtual void Apply(float t)
		{
		}

		/// <summary>
		/// Moves on by time; true once the tween has reached its end (for the runner to Complete it).
		/// </summary>
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			if (elapsed >= duration)
				return true;
			Apply(elapsed / duration);
			return false;
		}

		/// <summary>
		/// Sets the end value and calls OnComplete; the runner has already dropped the tween.
		/// </summary>
		public void Complete()
		{
			if (isComplete)
				return;
			isComplete = true;
			Apply(1f);
			if (onComplete != null)
				onComplete();
		}
	}

	public class Tweener : Tween
	{
		public enum KIND
		{
			LocalMoveX,
			LocalMoveY,
			PunchScale,
		}

		public KIND kind;
		public Vector3 startValue;
		public Vector3 endValue;
		public int vibrato;
		public float elasticity;

		protected override void Apply(float t)
		{
			switch (kind)
			{
				case KIND.LocalMoveX:
				{
					Vector3 p = target.localPosition;
					p.x = startValue.x + (endValue.x - startValue.x) * t;
					target.localPosition = p;
					break;
				}
				case KIND.LocalMoveY:
				{
					Vector3 p = target.localPosition;
					p.y = startValue.y + (endValue.y - startValue.y) * t;
					target.localPosition = p;
					break;
				}
				case KIND.PunchScale:
				{
					// Swings vibrato times around the start scale, dying away, and ends exactly on it.
					float swing = 0f;
					if (t < 1f)
					{
						swing = Mathf.Sin(t * vibrato * Mathf.PI) * (1f - t);
						if (swing < 0f)
							swing *= elasticity;
					}
					target.localScale = new Vector3(startValue.x + endValue.x * swing,
						startValue.y + endValue.y * swing,
						startValue.z + endValue.z * swing);
					break;
				}
			}
		}
	}
}

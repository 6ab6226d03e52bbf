// Stands in for DOTween's DG.Tweening.ShortcutExtensions: the DO* shortcuts on Transform and DOComplete.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOComplete(this Component target)
		{
			DOTween.Complete(target);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			Vector3 end = target.localPosition;
			end.x = endValue;
			return Start(target, Tweener.KIND.LocalMoveX, target.localPosition, end, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			Vector3 end = target.localPosition;
			end.y = endValue;
			return Start(target, Tweener.KIND.LocalMoveY, target.localPosition, end, duration);
		}

		/// <summary>
		/// Punches the scale by punch (scale + punch at the widest) and brings it back to where it started.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			Tweener tween = Start(target, Tweener.KIND.PunchScale, target.localScale, punch, duration);
			tween.vibrato = vibrato;
			tween.elasticity = elasticity;
			return tween;
		}

		static Tweener Start(Transform target, Tweener.KIND kind, Vector3 startValue, Vector3 endValue, float duration)
		{
			Tweener tween = new Tweener();
			tween.target = target;
			tween.kind = kind;
			tween.startValue = startValue;
			tween.endValue = endValue;
			tween.duration = duration;
			DOTween.Add(tween);
			return tween;
		}
	}
}

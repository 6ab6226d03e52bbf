// Stands in for DOTween's DG.Tweening.TweenSettingsExtensions: OnComplete and SetEase chained on a tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			return t;
		}
	}
}

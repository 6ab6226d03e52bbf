// Stands in for NGUI's AnimationOrTween namespace: the play direction of ActiveAnimation.
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}

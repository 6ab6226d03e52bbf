/*
 * Reward popup for one floor: Play shows only the gold or the key group, sets its label and plays
 * its animation. When the animation finishes, it calls OnFinish, which passes this item to
 * ActionFinish.
 */
using UnityEngine;
using System;

public class TowerRewardItem : MonoBehaviour {

	public Action< TowerRewardItem > ActionFinish;

	public GameObject go_gold;
	public GameObject go_key;

	public UILabel lb_gold_reward;
	public UILabel lb_key_reward;

	public Animation anim_gold;
	public Animation anim_key;

	void Start () 
	{
	
	}

	public void Play( Reward.KIND kind , int count )
	{
		go_gold.SetActive( kind == Reward.KIND.GOLD );
		go_key.SetActive( kind == Reward.KIND.KEY );

		// Kinds other than gold or key hide both groups and start no animation, so ActionFinish
		// never fires.
		if ( kind == Reward.KIND.GOLD )
			PlayGold( count );
		else if ( kind == Reward.KIND.KEY )
			PlayKey( count );

	}

	public void PlayGold( int count )
	{
		KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.RewardGold );

		// Groups thousands: 1500 shows as "1,500g" where the culture uses commas.
		lb_gold_reward.text = string.Format( "{0:#,##0}g" , count );

		ActiveAnimation aa = ActiveAnimation.Play( anim_gold , AnimationOrTween.Direction.Forward );
		EventDelegate.Add( aa.onFinished , OnFinish );
	}

	void PlayKey( int count )
	{
		KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.RewardKey );

		lb_key_reward.text = string.Format( "X{0}" , count );
		
		ActiveAnimation aa = ActiveAnimation.Play( anim_key , AnimationOrTween.Direction.Forward );
		EventDelegate.Add( aa.onFinished , OnFinish );
	}

	void OnFinish()
	{
		if ( ActionFinish != null )
			ActionFinish( this );
	}

}

/*
 * Floating damage label: Play sets the text and direction and punches the scale. Update then moves
 * the label each frame until it passes end_y and reports through ActionFinish.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class DamageItem : MonoBehaviour {

	public Action<DamageItem> ActionFinish;
	public UILabel lb_damage;

	bool is_play = false;
	float speed = 100f;
	float dir = 1f;
	[HideInInspector] public float end_y = 200f;

	void Start () 
	{
	
	}
	
	public void Play( CodeStage.AntiCheat.ObscuredTypes.ObscuredInt damage , bool is_up = true )
	{
		is_play = true;

		if ( is_up ) dir = 1f;
		else dir = -1f;
		lb_damage.text = Defines.ReplacePrice( ( int ) damage );

		// Completing earlier tweens keeps a reused item from stacking punches.
		gameObject.transform.DOComplete();
		gameObject.transform.DOPunchScale( Vector3.one , 0.2f , 10 , 1f );

	}

	void Update () 
	{
		if ( !is_play )
			return;

		VectorUtil.addlocaly( gameObject.transform , speed * dir * Defines.timeScale );

		bool is_finish = false;
		
		if ( dir > 0 )
		{
			if ( gameObject.transform.localPosition.y > end_y )
				is_finish = true;
		}
		else
		{
			if ( gameObject.transform.localPosition.y < -end_y )
				is_finish = true;
		}

		if ( is_finish ) 
		{
			// Clearing is_play first makes ActionFinish fire once per Play; position is never
			// reset here, so the caller sets the start point.
			is_play = false;
			if ( ActionFinish != null ) ActionFinish( this );
		}
	}
}

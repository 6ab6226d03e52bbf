/*
 * Shows one battle unit: SetUnit fills the level label, stars and portrait, and SetPos places the
 * slot by its 1-based index in a group of max units. OnDamageEffect tints the portrait red until
 * the countdown in Update ends, which restores white.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitUI : MonoBehaviour {

	public UILabel lb_level;
	public List<GameObject> star_list;
	public UI2DSprite spr_unit;
	
	float damage_effect_timer = 0f;
	float damage_effect_time = 0.2f;

	void Start () 
	{
	
	}
	
	public void OnDamageEffect()
	{
		spr_unit.color = Color.red;

		damage_effect_timer = damage_effect_time;
	}

	void Update () 
	{
		if ( damage_effect_timer <= 0 )
			return;

		// Counts down by Defines.timeScale each frame rather than by elapsed seconds.
		damage_effect_timer -= Defines.timeScale;

		if ( damage_effect_timer <= 0 )
			spr_unit.color = Color.white;

	}

	public void SetPos( int index , int max )
	{
		// Slots past max are hidden; a max outside 1 to 4 leaves the position unchanged.
		gameObject.SetActive( index <= max );

		switch ( max )
		{
		case 1:
			if ( index == 1 )
				VectorUtil.localPosition2D( gameObject.transform , 0f , 0f );
			break;
		case 2:
			if ( index == 1 )
				VectorUtil.localPosition2D( gameObject.transform , -105f , 0f );
			else if ( index == 2 )
				VectorUtil.localPosition2D( gameObject.transform , 105f , 0f );
			break;
		// Three units: one on the left, two stacked on the right.
		case 3:
			if ( index == 1 )
				VectorUtil.localPosition2D( gameObject.transform , -105f , 0f );
			else if ( index == 2 )
				VectorUtil.localPosition2D( gameObject.transform , 105f , 105f );
			else if ( index == 3 )
				VectorUtil.localPosition2D( gameObject.transform , 105f , -105f );
			break;
		case 4:
			if ( index == 1 )
				VectorUtil.localPosition2D( gameObject.transform , -105f , 105f );
			else if ( index == 2 )
				VectorUtil.localPosition2D( gameObject.transform , 105f , 105f );
			else if ( index == 3 )
				VectorUtil.localPosition2D( gameObject.transform , -105f , -105f );
			else if ( index == 4 )
				VectorUtil.localPosition2D( gameObject.transform , 105f , -105f );
			break;
		}
		
	}

	public void SetUnit( UnitData data )
	{
		SetUnit( data.kind , (int) data.level , (int) data.star , (int) data.index );
	}

	public void SetUnit( UnitData.KIND kind , int level , int star , int index )
	{
		lb_level.text = string.Format( "lv.{0}" , level );

		// A star value of 3 with five icons turns on the first three.
		for ( int i = 0 ; i < star_list.Count ; i++ )
			star_list[ i ].SetActive( star > i );

		SetImage( kind , index );

		// SetImage resets the colour to white, and clearing the timer keeps Update from restoring
		// it later.
		damage_effect_timer = 0f;
	}

	void SetImage( UnitData.KIND kind , int index )
	{
		Sprite spr = null;

		switch ( kind )
		{
			case UnitData.KIND.HERO:
				// Heroes and bosses take the image name from the table row with a matching Index.
				HeroTable ht = CSVData.HeroList.Find( x => x.Index == index );
				spr = Resources.Load<Sprite>( string.Format ( "Images/Hero/{0}" , ht.Image ) );
				break;
			case UnitData.KIND.MONSTER:

				// Pads to three digits: index 7 loads "Images/Monster/m_007".
				spr = Resources.Load<Sprite>( string.Format ( "Images/Monster/m_{0:D3}" , index ) );

				break;
			case UnitData.KIND.BOSS:
			
				RaidTable rt = CSVData.RaidList.Find( x => x.Index == index );
			spr = Resources.Load<Sprite>( string.Format ( "Images/Boss/{0}" , rt.Image ) );
				break;
		}

		// Other kinds leave spr null, which clears the portrait.
		spr_unit.sprite2D = spr;
		spr_unit.color = Color.white;
	}

}

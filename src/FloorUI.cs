/*
 * Runs one floor's battle between a hero team and a monster team, with shared state kept in static
 * GameConfig fields. Start wires the buttons and the teams' death callbacks. SetBattle must run
 * before fighting, since it hooks each team's attacks to OnAttack and sets their relative speeds.
 * Each attack is reduced by defence and applied to the opposing team. A hero death stops the
 * battle and reports false; a monster death pays a reward and fills the bless bar, then reports
 * true once the reward animation ends and any full-bless popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FloorUI : MonoBehaviour {

	public Action<bool> ActionBattleFinish;
	public Action ActionPause;

	public NumberLongUI n_gold;
	public NumberUI n_key;
	public UILabel lb_floor;

	public UI2DSprite sp_bg;

	public GameObject btn_pause;

	public GameObject btn_game_speed;
	public UI2DSprite spr_game_speed;
	public UILabel lb_game_speed;

	public BattleTeamUI hero_team;
	public BattleTeamUI monster_team;

	public PoolManager pool_reward;

	public UISlider slider_bless;

	/// <summary>
	/// Bless value before the latest gain; Update lerps the slider from it toward the current
	/// value.
	/// </summary>
	float bless_value_old = 0;
	/// <summary>
	/// Lerp progress from 0 to 1, reset by AddBless.
	/// </summary>
	float bless_fill = 0;

	public List<EquipUI> equipment_list = new List<EquipUI>();

	void InitBless()
	{
		bless_value_old = 0f;
		GameConfig.bless_value = 0f;
		slider_bless.value = 0f;
		bless_fill = 0f;
	}

	void SetBless()
	{
		bless_value_old = GameConfig.bless_value;

		slider_bless.value = ( float ) GameConfig.bless_value / ( float ) GameConfig.bless_max;
	}

	void AddBless()
	{
		bless_fill = 0f;

		bless_value_old = ( float ) GameConfig.bless_value;

		GameConfig.bless_value += 1;
	}

	void UpdateTimeSpeed()
	{
		// Game speed applies only while battling and unpaused; StopBattle puts timeScale back to
		// 1.
		if ( GameConfig.is_battle && !GameConfig.is_pause )
			Defines.timeScale = ( float ) GameConfig.game_speed;
	}

	void Update()
	{
		UpdateTimeSpeed();

		if ( bless_value_old == GameConfig.bless_value )
			return;

		// Advances by timeScale * 5 per frame and is capped at 1.
		bless_fill += Defines.timeScale * 5f;

		if ( bless_fill >= 1f )
			bless_fill = 1f;

		slider_bless.value = Mathf.Lerp( bless_value_old / ( float ) GameConfig.bless_max , 
		                                 ( float ) GameConfig.bless_value / ( float ) GameConfig.bless_max , 
		                                 bless_fill );
	}

	void Start () 
	{
		UIEventListener.Get( btn_pause ).onClick = ClickPause;
		UIEventListener.Get( btn_game_speed ).onClick = ClickGameSpeed;

		hero_team.ActionDeath = ActionDeathHero;
		monster_team.ActionDeath = ActionDeathMonster;

		SetEquipmentsUI();
	}

	void SetEquipmentsUI()
	{
		for ( int i = 0 ; i < equipment_list.Count ; i++ )
		{
			// Position i is read as slot i, so the list order must follow the EquipmentsTable.KIND
			// order; empty slots are hidden.
			EquipData data = EquipCenter.GetSlot( ( EquipmentsTable.KIND ) i );

			equipment_list[ i ].gameObject.SetActive( data != null );

			if ( data != null )
			{
				equipment_list[ i ].SetItem( data );
				equipment_list[ i ].SetGradeUI( true );
			}
		}

	}

	void ActionDeathHero()
	{
		StopBattle();
		if ( ActionBattleFinish != null )
			ActionBattleFinish( false );
	}

	void ActionDeathMonster()
	{
		StopBattle();

		VictoryReward();

	}

	void VictoryReward()
	{
		// Every hundredth floor gives one key instead of gold: floor 200 gives a key, floor 201
		// gives gold from the tower table.
		if ( GameConfig.floor % 100 == 0 ) // 마일스톤 
		{
			GameConfig.key += 1;

			MakeRewardUI( Reward.KIND.KEY , 1 );
		}
		else
		{
			int gold = ( int ) GameConfig.tower_table.GetReward();

			GameConfig.gold += gold;

			MakeRewardUI( Reward.KIND.GOLD , gold );
		}

		UpdateGold( true );

		AddBless();

	}

	public void MakeRewardUI( Reward.KIND kind , int count )
	{
		GameObject go = pool_reward.GetObject( true );

		go.transform.localPosition = Vector3.zero;

		TowerRewardItem item = go.GetComponent<TowerRewardItem>();

		item.Play( kind , count );

		item.ActionFinish = RemoveRewardUI;
	}

	public void RemoveRewardUI( TowerRewardItem item )
	{

		// With the bless bar full, the win is reported only after the bless popup closes, through
		// CloseBless, which first empties the bar.
		if ( GameConfig.bless_value >= GameConfig.bless_max )
		{
			EventManager.Broadcast<GameManager.POPUP_LIST>( GameManager.EVENT.POPUP_OPEN , GameManager.POPUP_LIST.Popup_Bless );
			GameManager.Instance.GetPopup( GameManager.POPUP_LIST.Popup_Bless ).ActionClose = CloseBless;
		}
		else
		{
			if ( ActionBattleFinish != null )
				ActionBattleFinish( true );
		}
	}

	void CloseBless( PopupBase popup )
	{
		InitBless();

		if ( ActionBattleFinish != null )
			ActionBattleFinish( true );
	}

	void ClickPause( GameObject go )
	{
		if ( ActionPause != null ) ActionPause();
	}

	void ClickGameSpeed( GameObject go )
	{
		// A click returns to 1 when the speed equals the saved user speed; otherwise it steps 1 to
		// 2 and so on up to 8, then wraps to 1. With a saved speed of 3, the sequence is 1, 2, 3,
		// 1.
		float speed = ( float ) UserData.Instance.game_speed;

		if ( GameConfig.game_speed == speed )
			ChangeSpeed( 1 );
		else if ( GameConfig.game_speed == 1f )
			ChangeSpeed( 2 );
		else if ( GameConfig.game_speed == 2f )
			ChangeSpeed( 3 );
		else if ( GameConfig.game_speed == 3f )
			ChangeSpeed( 4 );
		else if ( GameConfig.game_speed == 4f )
			ChangeSpeed( 5 );
		else if ( GameConfig.game_speed == 5f )
			ChangeSpeed( 6 );
		else if ( GameConfig.game_speed == 6f )
			ChangeSpeed( 7 );
		else if ( GameConfig.game_speed == 7f )
			ChangeSpeed( 8 );
		else if ( GameConfig.game_speed == 8f )
			ChangeSpeed( 1 );
	}

	void ChangeSpeed( float speed )
	{
		GameConfig.game_speed = speed;

		UpdateSpeedUI();
	}

	void UpdateSpeedUI()
	{
		if ( GameConfig.game_speed == 1f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_01" );
		else if ( GameConfig.game_speed == 2f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_02" );
		else if ( GameConfig.game_speed == 3f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_03" );
		else if ( GameConfig.game_speed == 4f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_04" );
		else if ( GameConfig.game_speed == 5f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_05" );
		else if ( GameConfig.game_speed == 6f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_06" );
		else if ( GameConfig.game_speed == 7f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_07" );
		else if ( GameConfig.game_speed == 8f )
			spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite( "loading_rotate_08" );

		// Speed 4 shows "X4".
		lb_game_speed.text = string.Format( "X{0}" , GameConfig.game_speed );

	}

	public void SetUI( int floor )
	{
		lb_floor.text = string.Format( "{0}" , floor );

		// Range with ints excludes the upper bound, so one of D0 to D3 is loaded; the background
		// is also mirrored half the time.
		int random = UnityEngine.Random.Range( 0 , 4 );

		sp_bg.sprite2D = Resources.Load<Sprite>( string.Format ( "Images/Dungeon/D{0}" , random ) );

		if ( UnityEngine.Random.Range( 0 , 2 ) == 0 )
			VectorUtil.scaleX( sp_bg.transform , 1f );
		else
			VectorUtil.scaleX( sp_bg.transform , -1f );
	}

	public void OnBattle()
	{
		GameConfig.is_battle = true;
	}

	public void StopBattle()
	{
		GameConfig.is_battle = false;

		Defines.timeScale = 1f;
	}

	public void EndBattle()
	{

	}

	void UpdateGold( bool is_animation )
	{
		// The animated path sets value and the other sets holdvalue; each counter is skipped when
		// not assigned.
		if ( is_animation )
		{
			if ( n_gold != null )
				n_gold.value = GameConfig.gold;

			if ( n_key != null )
				n_key.value = GameConfig.key;
		}
		else
		{
			if ( n_gold != null )
				n_gold.holdvalue = GameConfig.gold;
			
			if ( n_key != null )
				n_key.holdvalue = GameConfig.key;
		}
	}

	public void SetBattle()
	{
		SetBless();

		UpdateGold( false );

		hero_team.Init( UnitData.KIND.HERO );
		monster_team.Init( UnitData.KIND.MONSTER );

		if ( pool_reward != null )
			pool_reward.DeActiveAll();

		hero_team.ActionAttack = OnAttack;
		monster_team.ActionAttack = OnAttack;


		// The faster team gets the slower-to-faster speed ratio, floored at 0.1, and the slower
		// team gets 1. Heroes at 300 against monsters at 100 give the heroes 1/3 and the monsters
		// 1.
		float hero_attack = 0f;
		float monster_attack = 0f;
		
		if ( hero_team.speed > monster_team.speed )
		{
			hero_attack = (float)(long)hero_team.speed / (long)monster_team.speed;

			monster_attack = 1f / hero_attack;

			if ( monster_attack < 0.1f ) monster_attack = 0.1f;

			hero_team.SetSpeed( monster_attack );
			monster_team.SetSpeed( 1 );
		}
		else
		{
			monster_attack = (float)(long)monster_team.speed / (long)hero_team.speed;

			hero_attack = 1f / monster_attack;

			if ( hero_attack < 0.1f ) hero_attack = 0.1f;

			hero_team.SetSpeed( 1 );
			monster_team.SetSpeed( hero_attack );
		}

		UpdateSpeedUI();

	}

	void OnAttack( AttackData attack_data )
	{
		// Damage is cut by the share by which the target's defence exceeds the attacker's, and any
		// result below 1 becomes 1. A hero hit of 500 against monster defence 100 and hero defence
		// 40 gives subtract 60, reduce 0.6 and 200 damage.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt subtract = 0 , damage = attack_data.damage;
		float reduce_percent = 0f;
		
		if ( attack_data.from == UnitData.KIND.HERO )
		{
			subtract = ( int ) ( ( long ) monster_team.defence - ( long ) hero_team.defence );
			
			// Defence at or below the attacker's gives no reduction.
			if ( subtract > 0 )
			{
				reduce_percent = ( float ) subtract / ( float ) monster_team.defence;
				damage = ( CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ) ( damage * ( 1 - reduce_percent ) );
			}

			if ( damage <= 0 )
				damage = 1;

			monster_team.OnDamage( damage );
		}
		else
		{
			subtract = ( int ) ( ( long ) hero_team.defence - ( long ) monster_team.defence );
			
			if ( subtract > 0 )
			{
				reduce_percent = ( float ) subtract / ( float ) hero_team.defence;
				damage = ( CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ) ( damage * ( 1 - reduce_percent ) );
			}

			if ( damage <= 0 )
				damage = 1;

			hero_team.OnDamage( damage );
		}
	}

	public void SetHero( List<UnitData> datas )
	{
		// A null list leaves the current units as they are.
		if ( datas == null ) return;

		hero_team.SetHeroUnit( datas );
	}

	public void SetMonster( List<UnitData> datas )
	{
		if ( datas == null ) return;

		monster_team.SetUnit( datas );
	}

	public void OnRebirth()
	{
		// The counter is kept in GameConfig, so it is shared beyond this object.
		GameConfig.rebirth_count++;
		hero_team.OnRebirth();

	}

}

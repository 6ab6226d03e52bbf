using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One side of a tower floor battle (heroes or monsters): places up to four BattleUnitUI slots,
/// keeps the side's total hp/attack/speed/defence, attacks every attack_speed seconds of game time
/// while GameConfig.is_battle is set, and takes hits with damage numbers and hit effects.
/// </summary>
public class BattleTeamUI : MonoBehaviour
{
	public Action ActionDeath;
	public Action<AttackData> ActionAttack;

	public BattleUnitUI[] units;
	public UISlider slider_hp;
	public NumberUI number_hp;
	public PoolManager pool_damage;
	public GameObject eff_depth;

	UnitData.KIND team_kind = UnitData.KIND.HERO;
	int unit_count;

	/// <summary>
	/// Both start at 1 so hp_percent never divides by zero before a team is set.
	/// </summary>
	ObscuredLong hp_max = 1;
	ObscuredLong hp = 1;
	ObscuredLong attack = 0;
	[HideInInspector] public ObscuredLong speed = 0;
	[HideInInspector] public ObscuredLong defence = 0;

	float attack_speed = 1f;
	float attack_speed_time = 0f;

	bool is_live = true;

	/// <summary>
	/// Called after SetHeroUnit/SetUnit (FloorUI.SetBattle), so it leaves the totals alone: it
	/// clears old damage numbers and the attack timer.
	/// </summary>
	public void Init( UnitData.KIND kind )
	{
		team_kind = kind;
		is_live = true;

		pool_damage.DeActiveAll();

		attack_speed_time = 0f;
	}

	/// <summary>
	/// The slots show the heroes; the totals are the tower team's, with blessings and equipment.
	/// </summary>
	public void SetHeroUnit( List<UnitData> datas )
	{
		SetUnitSlots( datas );

		SetTotal( GameConfig.GetHeroTeamTotal() );
	}

	/// <summary>
	/// The totals are the sums of the given units' stats.
	/// </summary>
	public void SetUnit( List<UnitData> datas )
	{
		SetUnitSlots( datas );

		UnitData total = new UnitData();
		for ( int i = 0 ; i < datas.Count ; i++ )
		{
			total.hp = ( long ) total.hp + ( long ) datas[ i ].hp;
			total.attack = ( long ) total.attack + ( long ) datas[ i ].attack;
			total.speed = ( long ) total.speed + ( long ) datas[ i ].speed;
			total.defence = ( long ) total.defence + ( long ) datas[ i ].defence;
		}

		SetTotal( total );
	}

	void SetUnitSlots( List<UnitData> datas )
	{
		int max = Mathf.Min( datas.Count , units.Length );
		unit_count = datas.Count;

		// SetPos hides the slots past max, and shows again slots a dead team had hidden.
		for ( int i = 0 ; i < units.Length ; i++ )
		{
			units[ i ].SetPos( i + 1 , max );

			if ( i < max )
				units[ i ].SetUnit( datas[ i ] );
		}
	}

	void SetTotal( UnitData total )
	{
		hp_max = total.hp;
		attack = total.attack;
		speed = total.speed;
		defence = total.defence;

		SetHP( hp_max );
	}

	/// <summary>
	/// value is the wait between attacks in seconds of game time; the slower side gets 1.
	/// </summary>
	public void SetSpeed( float value )
	{
		attack_speed = value;
	}

	void SetHP( ObscuredLong value )
	{
		hp = value;

		number_hp.holdvalue = ( long ) hp;
		slider_hp.value = hp_percent;
	}

	public void OnRebirth()
	{
		attack_speed_time = 0f;
		is_live = true;

		SetHP( hp_max );
	}

	void Update()
	{
		if ( !GameConfig.is_battle || !is_live )
			return;

		// Defines.timeScale is this frame's game time, so the game speed setting changes how often
		// a side attacks.
		attack_speed_time += Defines.timeScale;
		if ( attack_speed <= attack_speed_time )
		{
			attack_speed_time = 0f;
			OnAttack();
		}
	}

	void OnAttack()
	{
		AttackData attack_data = new AttackData();

		attack_data.from = team_kind;
		if ( team_kind == UnitData.KIND.HERO )
			attack_data.to = UnitData.KIND.MONSTER;
		else
			attack_data.to = UnitData.KIND.HERO;

		// 90% to 110% of attack; 1000 attack hits for 900 to 1100.
		attack_data.damage = ( int ) UnityEngine.Random.Range( ( long ) attack * 0.9f , ( long ) attack * 1.1f );

		if ( ActionAttack != null )
			ActionAttack( attack_data );
	}

	float hp_percent
	{
		get { return ( float ) ( long ) hp / ( long ) hp_max; }
	}

	public void OnDamage( ObscuredInt damage )
	{
		if ( !GameConfig.is_battle || !is_live )
			return;

		if ( team_kind == UnitData.KIND.HERO )
			KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.EnemyAttack );
		else
			KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.Sword );

		hp = ( ObscuredLong ) ( ( long ) hp - ( int ) damage );
		if ( ( long ) hp < 0 )
			hp = ( ObscuredLong ) 0;

		MakeDamageUI( damage );
		DamageUnit();

		number_hp.value = ( long ) hp;
		slider_hp.value = hp_percent;

		if ( ( long ) hp == 0 )
			OnDeath();
	}

	void OnDeath()
	{
		is_live = false;

		// A beaten monster side vanishes in a flash; the heroes stay on screen for a rebirth.
		if ( team_kind != UnitData.KIND.HERO )
		{
			GameConfig.monster += unit_count;
			EffectManager.Instance.Play( EffectManager.NAME.SkillAttack , transform.position , eff_depth , RenderQueueModifier.renderType.front );

			for ( int i = 0 ; i < units.Length ; i++ )
				units[ i ].gameObject.SetActive( false );
		}

		if ( ActionDeath != null )
			ActionDeath();
	}

	void DamageUnit()
	{
		List<BattleUnitUI> alives = new List<BattleUnitUI>();
		for ( int i = 0 ; i < units.Length ; i++ )
		{
			if ( !units[ i ].gameObject.activeSelf ) continue;

			units[ i ].OnDamageEffect();
			alives.Add( units[ i ] );
		}

		Vector3 pos = transform.position;
		if ( alives.Count > 0 )
			pos = alives[ UnityEngine.Random.Range( 0 , alives.Count ) ].transform.position;

		if ( team_kind == UnitData.KIND.HERO )
			EffectManager.Instance.Play( EffectManager.NAME.Scratch1 , pos , eff_depth , RenderQueueModifier.renderType.front );
		else
			EffectManager.Instance.Play( EffectManager.NAME.DoubleSlash , pos , eff_depth , RenderQueueModifier.renderType.front );
	}

	void MakeDamageUI( ObscuredInt damage )
	{
		GameObject damage_ui = pool_damage.GetObject( true );
		damage_ui.transform.localPosition = Vector3.zero;

		DamageItem item = damage_ui.GetComponent<DamageItem>();
		// Numbers over the heroes float up, numbers over the monsters float down.
		item.Play( damage , team_kind == UnitData.KIND.HERO );
		item.ActionFinish = RemoveDamageUI;
	}

	void RemoveDamageUI( DamageItem damage_item )
	{
		pool_damage.DeActive( damage_item.gameObject );
	}
}

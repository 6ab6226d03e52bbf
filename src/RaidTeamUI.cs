/*
 * Drives one side of a raid fight as a single shared health bar. The team's stats are summed into
 * one hp, attack, speed and defence. Update advances an attack timer and builds an AttackData for
 * ActionAttack whenever the timer reaches attack_speed. OnDamage lowers hp, shows a pooled damage
 * number, flashes every unit slot and plays an effect. When hp reaches zero, OnDeath raises
 * ActionDeath once. Init resets the timer, the death flag and the pool before a fight.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using BonsaiFramework;
using CodeStage.AntiCheat.ObscuredTypes;

public class RaidTeamUI : MonoBehaviour
{
    /// <summary>
    /// Raised by OnDeath; the is_live guard stops repeat hits at zero hp from raising it again.
    /// </summary>
    public Action ActionDeath;
    /// <summary>
    /// Gets every attack OnAttack builds; this class does not damage the other side itself, so the
    /// damage lands only through what the subscriber does with it.
    /// </summary>
    public Action<AttackData> ActionAttack;

    public GameObject eff_depth;
    public GameObject slot_pos;
    public List<RaidUnitUI> slots;
    public UISlider slider_hp;
    public UISlider slider_hp_react;
    public NumberUI n_hp;
    public UILabel lb_statistics;

    public PoolManager pool_damage;

    /// <summary>
    /// Picks the target side in OnAttack and chooses the sounds, effects and damage-number style
    /// when hit.
    /// </summary>
    [HideInInspector]
	public UnitData.KIND team_kind = UnitData.KIND.HERO;

    int unit_count = 1;
    
    /// <summary>
    /// Starting at 1 keeps hp_percent finite before SetUnitDataTotal runs; every piece of
    /// arithmetic reads the plain value with a (long) cast.
    /// </summary>
    ObscuredLong hp_max = 1;
    ObscuredLong hp = 1;
    public ObscuredLong attack { get; set; }
    public ObscuredLong speed { get; set; }
    public ObscuredLong defence { get; set; }
    /// <summary>
    /// Threshold that attack_speed_time must reach before an attack fires; it is set by SetSpeed
    /// and is separate from the speed stat.
    /// </summary>
    float attack_speed = 1;

    float attack_speed_time = 0;
    /// <summary>
    /// Reset to 0 on each hit and climbed back to 1 in Update.
    /// </summary>
    float slider_time = 1;

	/// <summary>
	/// Cleared by OnDeath and set again only by Init or OnRebirth.
	/// </summary>
	bool is_live = true;

    public void Init(UnitData.KIND kind)
    {
		is_live = true;
        // Reactivated because OnDeath hides it for monster and boss sides.
        slot_pos.SetActive(true);

        team_kind = kind;
		// Returns any damage numbers left from an earlier fight to the pool.
		pool_damage.DeActiveAll ();

        attack_speed_time = 0;
    }

    public void SetUnitDataTotal(UnitData data)
    {
		// hp and hp_max both take the summed team hp, so the bar starts full.
		this.hp = this.hp_max = data.hp;
		this.attack = data.attack;
		this.speed = data.speed;
		this.defence = data.defence;
		
		SetHP (hp);

        // Bracketed hex codes color each value, and [-] ends the color.
        lb_statistics.text = string.Format("ATK [00FFFF]{0}[-]    SPD [FFD900]{1}[-]    DEF [52FF00]{2}[-]", attack, speed, defence);    
    }

    public void SetMaxHP(long value)
    {
        // Only the maximum changes, so the bar shows the same hp as a new fraction.
        this.hp_max = value;
		UpdateSlider();
    }

    public void SetUnitSlot(int slot_num, UnitData data)
    {
        slots[slot_num].SetUnit(data);
        // A null unit hides the slot, but SetUnit is still called with null first.
        slots[slot_num].gameObject.SetActive(data != null);    
    }

    public RaidUnitUI GetRandomUnitSlot()
    {
        // Only slots holding a unit are candidates; the int overload of Random.Range excludes its
        // upper bound, so indices 0 to Count-1 are possible.
        List<RaidUnitUI> alives = slots.FindAll(x =>
            x.unit_data != null
        );

        return alives[UnityEngine.Random.Range(0, alives.Count)];
    }

    public void SetSpeed(float value)
    {
        this.attack_speed = value;    
    }

    public void SetHP(ObscuredLong value)
    {
        this.hp = value;
        // SetHP writes holdvalue, whereas OnDamage writes value.
        n_hp.holdvalue = (long) hp;
        UpdateSlider();
    }
    
    public void FullHP()
    {
        // Only hp is restored; the number display and the sliders are not refreshed here.
        hp = hp_max;            
    }

    public void OnRebirth()
    {
        // The revived side waits a full interval before striking again; slot_pos is not
        // reactivated here.
        attack_speed_time = 0;
        FullHP();
        is_live = true;
    }

    public void UpdateSlider()
    {
        // Both bars jump to the same fraction. OnDamage moves only the front bar, and the react
        // bar eases after it.
        slider_hp.value = hp_percent;
        slider_hp_react.value = hp_percent;
    }

    void Update()
    {
        if(slider_time < 1)
            slider_time += Defines.timeScale;

        if(slider_time >= 1)
            slider_time = 1;

        // The react bar closes a share of the gap each frame: with hp_percent 0.5, the bar at 1.0
        // and timeScale 0.02, the factor is 0.1 and the bar moves to 0.95.
        slider_hp_react.value += (hp_percent - slider_hp_react.value) * (Defines.timeScale * 5);

        // The bars keep easing outside battle, but attack time builds up only while
        // RaidConfig.is_battle is set.
        if (!RaidConfig.is_battle)
            return;

        attack_speed_time += Defines.timeScale;
        if(attack_speed <= attack_speed_time)
        {
            // The timer restarts at 0 instead of keeping the excess, so at most one attack fires
            // per frame.
            attack_speed_time = 0;
            OnAttack();
        }
    }

    void OnAttack()
    {
        AttackData attack_data = new AttackData();

        attack_data.from = team_kind;
        // Heroes target the boss; any other kind, monsters included, targets heroes.
        if(team_kind == UnitData.KIND.HERO)
            attack_data.to = UnitData.KIND.BOSS;
        else
            attack_data.to = UnitData.KIND.HERO;

        attack_data.damage = GetRandomAttackPower();
        
        if(ActionAttack != null)
            ActionAttack(attack_data);
    }

    int GetRandomAttackPower()
    {
        // Rolls a float between 90% and 110% of attack and truncates it: attack 1000 gives 900 to
        // 1100, and 1099.7 becomes 1099.
        return (int)UnityEngine.Random.Range((long)attack * 0.9f, (long)attack * 1.1f);
    }

    float hp_percent
    {
        get
        {
            // Divides as float: 250 hp of 1000 gives 0.25.
            return (float)(long)hp / (long)hp_max;                
        }
    }

    public void OnDamage(ObscuredInt damage)
    {
        // Hits outside battle are ignored entirely, including the sound and the boss damage tally.
        if (!RaidConfig.is_battle)
            return;

        if (team_kind == UnitData.KIND.MONSTER || team_kind == UnitData.KIND.BOSS)
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Sword);
        else
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.EnemyAttack);
		
		// Adds to a running total of damage dealt to the boss, kept in RaidConfig.
		if (team_kind == UnitData.KIND.BOSS)
			RaidConfig.boss_damage = (ObscuredInt)((int)RaidConfig.boss_damage + (int)damage);
		
        // hp can go below zero here; the clamp runs after the damage number and the effects are
        // shown.
        hp = (ObscuredLong)((long)hp - (int)damage);
        MakeDamageUI(damage);
        DamageUnit();
        

        // Clamping to 0 lets the exact-zero test below also catch overkill hits.
        if ((long)hp < 0)            
            hp = (ObscuredLong)0;

        n_hp.value = (long)hp;
        // Only the front slider is set here; Update eases slider_hp_react after it.
        slider_hp.value = hp_percent;

        if ((long)hp == 0) 		
            OnDeath();
        
        slider_time = 0;
    }

    void OnDeath()
    {
		if (!is_live)
			return;

		is_live = false;
		
		// Monster and boss sides play an effect and hide their display; a defeated hero side stays
		// visible.
		if (team_kind == UnitData.KIND.MONSTER || team_kind == UnitData.KIND.BOSS)
        {            
		    EffectManager.Instance.Play(EffectManager.NAME.SkillAttack, slot_pos.transform.position, eff_depth, RenderQueueModifier.renderType.front);
            slot_pos.SetActive(false);
        }

        if(ActionDeath != null)
            ActionDeath();
    }

    void DamageUnit()
    {
		// Every slot flashes, not just the one the effect is drawn on.
		for(int i = 0; i < slots.Count; i ++)
			slots [i].OnDamageEffect ();
		
		// Enemy sides show the effect at their shared position; hero sides show it on a random
		// occupied slot.
		if (team_kind == UnitData.KIND.MONSTER || team_kind == UnitData.KIND.BOSS)
			EffectManager.Instance.Play(EffectManager.NAME.DoubleSlash, slot_pos.transform.position, eff_depth, RenderQueueModifier.renderType.front);
        else
			EffectManager.Instance.Play(EffectManager.NAME.Scratch1, GetRandomUnitSlot().transform.position, eff_depth, RenderQueueModifier.renderType.front);
    }

    void MakeDamageUI(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt damage)
    {
        GameObject damage_ui = pool_damage.GetObject (true);
        // The position is reset so each number starts from the pool's origin.
        damage_ui.transform.localPosition = Vector3.zero;

        DamageItem item = damage_ui.GetComponent<DamageItem>();
        // The second argument is false only when the boss is hit.
        if(team_kind == UnitData.KIND.BOSS)
            item.Play(damage, false);
        else
            item.Play(damage, true);

        item.end_y = 200;
        // Sends the item back to the pool when its animation finishes.
        item.ActionFinish = RemoveDamageUI;
    }

    void RemoveDamageUI(DamageItem damage_item)
    {
        pool_damage.DeActive(damage_item.gameObject);    
    }
}

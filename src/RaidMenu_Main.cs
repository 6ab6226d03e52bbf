/*
 * Main raid screen: it fills the hero and boss team displays from RaidConfig, resolves attacks
 * with a defence-based damage rule, and ends the raid when either side's ActionDeath fires. Open
 * loads slots, totals, boss HP and equipment, then SetBattle sets each side's gauge speed from the
 * ratio of their speeds. While RaidConfig.is_battle is set, Update copies the chosen game speed
 * into Defines.timeScale every frame, and the speed button cycles that value. A finished battle
 * clears the flags and opens the result popup through EventManager after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RaidMenu_Main : MenuBase {
    public GameObject btn_pause = null;
    public GameObject btn_game_speed = null;
    public UI2DSprite spr_game_speed;
    
    public UILabel lb_boss_level;
    public UILabel lb_game_speed;

    public RaidTeamUI hero_team;
    public RaidTeamUI monster_team;

    public List<EquipUI> equipment_list = new List<EquipUI>();

    void Start() {
        UIEventListener.Get(btn_pause).onClick = ClickPause;
        UIEventListener.Get(btn_game_speed).onClick = ClickGameSpeed;

        hero_team.ActionDeath = ActionDeathHero;
        monster_team.ActionDeath = ActionDeathMonster;
    }
    void ClickPause(GameObject go) {
        // Opens the pause popup through RaidManager's POPUP_OPEN listener rather than a direct
        // call.
        EventManager.Broadcast<RaidManager.POPUP_LIST>(RaidManager.EVENT.POPUP_OPEN, RaidManager.POPUP_LIST.Popup_Pause);
    }

    public override void Open() {
        base.Open();

        // Hero slots 0 to raid_max - 1 come from the raid team; the boss always takes slot 0 of
        // the monster team.
        for (int i = 0; i < UnitCenter.raid_max; ++i) {
            hero_team.SetUnitSlot(i, UnitCenter.GetHeroSlot(UnitCenter.TEAM_KIND.RAID, i));
        }

        monster_team.SetUnitSlot(0, RaidConfig.GetBoss());

        hero_team.SetUnitDataTotal(RaidConfig.GetHeroTeamTotal());
        monster_team.SetUnitDataTotal(RaidConfig.GetBoss());
        // Boss HP comes from UserData.Instance.raid_hp and is set after the totals have been
        // applied.
        monster_team.SetHP(UserData.Instance.raid_hp);

        SetEquipmentsUI();
        SetBattle();

        lb_boss_level.text = string.Format("L.{0}", RaidConfig.floor);
    }

    void SetEquipmentsUI() {
        for (int i = 0; i < equipment_list.Count; ++i) {
            // Slot i is read as EquipmentsTable.KIND i, so equipment_list must follow that enum's
            // order; empty slots are hidden.
            EquipData data = EquipCenter.GetSlot((EquipmentsTable.KIND)i);

            equipment_list[i].gameObject.SetActive(data != null);

            if (data != null) {
                equipment_list[i].SetItem(data);
                equipment_list[i].SetGradeUI(true);
            }
        }
    }

    public void SetBattle() {
        hero_team.Init(UnitData.KIND.HERO);
        monster_team.Init(UnitData.KIND.BOSS);

        hero_team.ActionAttack = OnAttack;
        monster_team.ActionAttack = OnAttack;

        float speed_weight = 0;
        float speed_gauge_time = 0;
        // The faster side gets 1 divided by the speed ratio, floored at 0.1, and the slower side
        // gets 1. For example, hero speed 300 against boss speed 100 gives a ratio of 3 and 0.333
        // for the hero. Equal speeds take the else branch, and both sides get 1.
        if (hero_team.speed > monster_team.speed) {
            speed_weight = (float)hero_team.speed / (float)monster_team.speed;
            speed_gauge_time = 1f / speed_weight;
            if (speed_gauge_time < 0.1f) {
                speed_gauge_time = 0.1f;
            }
            hero_team.SetSpeed(speed_gauge_time);
            monster_team.SetSpeed(1);
        }
        else {
            speed_weight = (float)monster_team.speed / (float)hero_team.speed;
            speed_gauge_time = 1f / speed_weight;
            if (speed_gauge_time < 0.1f) {
                speed_gauge_time = 0.1f;
            }
            hero_team.SetSpeed(1);
            monster_team.SetSpeed(speed_gauge_time);
        }

        UpdateSpeedUI();
    }

    /// <summary>
    /// Damage is cut only when the defender's defence is higher than the attacker's, by the share
    /// that the difference makes of the defender's defence. For example, boss defence 100, hero
    /// defence 40 and damage 50 give a rate of 0.6 and 20 damage. Any result of 0 or less becomes
    /// 1.
    /// </summary>
    private void OnAttack(AttackData attack_data) {
        ObscuredInt weight = 0;
        ObscuredInt calc_value = attack_data.damage;
        float rate = 0;
        if (attack_data.from == UnitData.KIND.HERO) {
            weight = (int)(monster_team.defence - hero_team.defence);
            if (weight > 0) {
                rate = (float)weight/ (float)monster_team.defence;
                calc_value = (int)((int)calc_value * (1.0f - rate));
            }

            if (calc_value <= 0) {
                calc_value = 1;
            }

            monster_team.OnDamage(calc_value);
        }
        else {
            weight = (int)(hero_team.defence - monster_team.defence);
            if (weight > 0) {
                rate = (float)weight / (float)hero_team.defence;
                calc_value = (int)((int)calc_value * (1.0f - rate));
            }

            if (calc_value <= 0) {
                calc_value = 1;
            }

            hero_team.OnDamage(calc_value);
        }
    }

    public void OnBattle() {
        RaidConfig.is_battle = true;
    }

    public void StopBattle() {
        // Defines.timeScale goes back to 1, so the ending runs at normal speed whatever game speed
        // was chosen.
        RaidConfig.is_battle = false;
        Defines.timeScale = 1;
    }

    public void EndBattle() {
            
    }

    void ActionDeathHero() {
        StopBattle();
        OnBattleFinish(false);
    }

    void ActionDeathMonster() {
        StopBattle();
        OnBattleFinish(true);
    }

    void OnBattleFinish(bool is_victory) {
        // Both flags are cleared, so Update stops applying the game speed and Escape no longer
        // opens the pause popup; a loss also vibrates if the player has vibration enabled.
        RaidConfig.is_battle = false;
        RaidConfig.is_play = false;
        if (is_victory == false) {
            if (UserData.Instance.is_vibration) {
                Handheld.Vibrate();
            }
        }

        StartCoroutine(IE_GoResult());
    }

    IEnumerator IE_GoResult() {
        // WaitForSeconds follows Time.timeScale, so this is one second of scaled time.
        yield return new WaitForSeconds(1);
        EventManager.Broadcast<RaidManager.POPUP_LIST>(RaidManager.EVENT.POPUP_OPEN, RaidManager.POPUP_LIST.Popup_RaidResult);
    }

    void UpdateSpeedUI() {
        // Speeds 1 to 8 each have their own sprite; any other value keeps the current sprite but
        // still updates the label.
        if (RaidConfig.game_speed == 1) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_01");
        }
        else if (RaidConfig.game_speed == 2) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_02");
        }
        else if (RaidConfig.game_speed == 3) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_03");
        }
        else if (RaidConfig.game_speed == 4) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_04");
        }
        else if (RaidConfig.game_speed == 5) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_05");
        }
        else if (RaidConfig.game_speed == 6) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_06");
        }
        else if (RaidConfig.game_speed == 7) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_07");
        }
        else if (RaidConfig.game_speed == 8) {
            spr_game_speed.sprite2D = KiwiDefines.GetResourceSprite("loading_rotate_08");
        }
        lb_game_speed.text = string.Format("X{0}", RaidConfig.game_speed);
    }
    void ClickGameSpeed(GameObject go) {
        // Each click raises the speed by one until it reaches UserData.Instance.game_speed, then
        // wraps to 1; with a limit of 3 the cycle is 1, 2, 3, 1. At 8 it also wraps to 1.
        float speed = (float)UserData.Instance.game_speed;
        if (RaidConfig.game_speed == speed) {
            ChangeSpeed(1);
        }
        else if (RaidConfig.game_speed == 1) {
            ChangeSpeed(2);
        }
        else if (RaidConfig.game_speed == 2) {
            ChangeSpeed(3);
        }
        else if (RaidConfig.game_speed == 3) {
            ChangeSpeed(4);
        }
        else if (RaidConfig.game_speed == 4) {
            ChangeSpeed(5);
        }
        else if (RaidConfig.game_speed == 5) {
            ChangeSpeed(6);
        }
        else if (RaidConfig.game_speed == 6) {
            ChangeSpeed(7);
        }
        else if (RaidConfig.game_speed == 7) {
            ChangeSpeed(8);
        }
        else if (RaidConfig.game_speed == 8) {
            ChangeSpeed(1);
        }
    }

    void ChangeSpeed(float speed) {
        RaidConfig.game_speed = speed;
        UpdateSpeedUI();
    }

    void Update() {
        // The speed is reapplied every frame during battle, so a change takes effect on the next
        // frame.
        if (RaidConfig.is_battle) {
            Defines.timeScale = (float)RaidConfig.game_speed;
        }
    }
}

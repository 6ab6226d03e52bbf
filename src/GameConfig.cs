/*
 * Holds the static state of one tower run in anti-cheat obscured types: flags, floor reached,
 * currencies earned, and bless and equipment stat bonuses. Init resets the run and takes a
 * snapshot of equipment totals, and GetHeroTeamTotal applies these bonuses to the tower team's
 * summed stats.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameConfig
{

    public static ObscuredBool is_play = false;
    public static ObscuredBool is_pause = false;
    public static ObscuredBool is_battle = false;
    public static ObscuredBool is_auto = false;
    public static ObscuredInt floor = 1;
    public static ObscuredLong gold = 0;
    public static ObscuredInt gem = 0;
    public static ObscuredInt key = 0;
    public static ObscuredInt monster = 0;
    public static ObscuredInt rebirth_count = 0;
    public static ObscuredInt rebirth_gem = 10;
    public static ObscuredFloat game_speed = 1f;
    public static ObscuredInt bless_hp = 0;
    public static ObscuredInt bless_atk = 0;
    public static ObscuredInt bless_spd = 0;
    public static ObscuredInt bless_def = 0;
    public static ObscuredInt equip_hp = 0;
    public static ObscuredInt equip_atk = 0;
    public static ObscuredInt equip_spd = 0;
    public static ObscuredInt equip_def = 0;
    public static ObscuredInt bless_point = 3;
    public static ObscuredFloat bless_value = 0f;
    public static ObscuredFloat bless_max = 4f;

    public static string music_name = "Battle";
    public static TowerTable tower_table = null;

    /// <summary>
    /// Resets the run counters before a run; is_battle, is_auto, game_speed, bless_point and
    /// music_name keep their previous values. Equipment totals are read only here and truncated to
    /// int, so equipment changes made later are not seen until the next Init.
    /// </summary>
    public static void Init()
    {
        is_play = false;
        is_pause = false;
        floor = 1;
        gold = 0;
        gem = 0;
        key = 0;
        monster = 0;
        rebirth_count = 0;
        rebirth_gem = 10;
        tower_table = null;
        bless_hp = 0;
        bless_atk = 0;
        bless_spd = 0;
        bless_def = 0;
        bless_value = 0f;
        bless_max = 4f;
        EquipData data = EquipCenter.GetEquipTotal();
        equip_hp = (int)data.hp;
        equip_atk = (int)data.attack;
        equip_spd = (int)data.speed;
        equip_def = (int)data.defence;
    }

    public static UnitData GetHeroTeamTotal()
    {
        List<UnitData> list = UnitCenter.GetHeroTeamBase(UserData.Instance.team_tower);
        UnitData data = UnitCenter.GetHeroTeamTotal(list);
        // Bless values are percentages of the team total, truncated: hp 1000 with bless_hp 15
        // gains (int)(1000 * 0.15) = 150, giving 1150.
        if (bless_hp > 0) data.hp += (int)(data.hp * (bless_hp / 100f));
        if (bless_atk > 0) data.attack += (int)(data.attack * (bless_atk / 100f));
        if (bless_spd > 0) data.speed += (int)(data.speed * (bless_spd / 100f));
        if (bless_def > 0) data.defence += (int)(data.defence * (bless_def / 100f));
        // Equipment bonuses are added after the percentage step, so bless never scales them.
        data.hp += equip_hp;
        data.attack += equip_atk;
        data.speed += equip_spd;
        data.defence += equip_def;
        return data;
    }
}

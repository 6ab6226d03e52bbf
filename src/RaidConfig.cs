/*
 * Holds the raid's shared static state in ObscuredTypes: play, pause and battle flags, the chosen
 * game speed, the floor and the equipment stat bonuses. Init resets the per-raid values and caches
 * the equipment totals. The two getters build hero and boss stats from that state, so Init must
 * run before either is used.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RaidConfig {
	public static ObscuredBool is_play = false;
	public static ObscuredBool is_pause = false;
    public static ObscuredBool is_battle = false;
    public static ObscuredFloat game_speed = 1;

    public static ObscuredInt floor = 1;
    public static ObscuredInt boss_damage = 0;
    public static ObscuredLong gold = 0;
    public static ObscuredInt equip_hp = 0;
    public static ObscuredInt equip_atk = 0;
    public static ObscuredInt equip_spd = 0;
    public static ObscuredInt equip_def = 0;
    public static ObscuredFloat chance_time = 3600;

    public static string music_name = "Raid";

    public static RaidTable raid_table = null;

    /// <summary>
    /// Resets the per-raid values; game_speed is not reset here, so it keeps its last value into
    /// the next raid.
    /// </summary>
    public static void Init() {
        is_play = false;
        is_pause = false;
        gold = 0;
        boss_damage = 0;
        raid_table = null;

        // Equipment totals are truncated to int here and later added to the hero team total in
        // GetHeroTeamTotal.
        EquipData equip_total = EquipCenter.GetEquipTotal();
        equip_hp = (int)equip_total.hp;
        equip_atk = (int)equip_total.attack;
        equip_spd = (int)equip_total.speed;
        equip_def = (int)equip_total.defence;

        floor = UserData.Instance.raid_index;
    }

    public static UnitData GetHeroTeamTotal() {
        // Sums the raid team's base stats, then adds the equipment bonuses cached by the last Init
        // call.
        UnitData data = UnitCenter.GetHeroTeamTotal(UnitCenter.GetHeroTeamBase(UserData.Instance.team_raid));
        data.hp = data.hp + equip_hp;
        data.attack = data.attack + equip_atk;
        data.speed = data.speed + equip_spd;
        data.defence = data.defence + equip_def;
   
        return data;
    }

    public static UnitData GetBoss() {
        // Finds the RaidList row whose Index equals the player's raid_index and copies its stats
        // into a new UnitData on every call.
        RaidTable table = CSVData.RaidList.Find(RaidTable => (int)RaidTable.Index == (int)UserData.Instance.raid_index);
        UnitData boss_data = new UnitData();
        boss_data.kind = UnitData.KIND.BOSS;
        boss_data.index = table.Index;
        boss_data.level = table.LV;
        boss_data.star = table.Star;
        boss_data.hp = table.HP;
        boss_data.attack = table.ATK;
        boss_data.speed = table.SPD;
        boss_data.defence = table.DEF;
        // The boss's class doubles one stat; for example a Warrior row with HP 1000 yields 2000
        // HP, and other class kinds keep the table values.
        switch (table.GetClassKind()) {
            case UnitData.CLASS_KIND.Warrior:
                boss_data.hp = boss_data.hp * 2;
                break;
            case UnitData.CLASS_KIND.Wizard:
                boss_data.attack = boss_data.attack * 2;
                break;
            case UnitData.CLASS_KIND.Rogue:
                boss_data.speed = boss_data.speed * 2;
                break;
            case UnitData.CLASS_KIND.Knight:
                boss_data.defence = boss_data.defence * 2;
                break;
        }
        return boss_data;
    }
}

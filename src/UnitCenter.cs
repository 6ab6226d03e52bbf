/*
 * Static helpers over UserData.Instance's unit inventory and its two team lists. Each team slot
 * holds a unit's unique_no, or -1 when empty. Inventory lookups return new UnitData objects built
 * from the stored Unit's fields. The team stat methods look up each unit's hero and star rows in
 * CSVData and compute hp, attack, speed and defence. GetHeroTeamTotal then sums these into one
 * UnitData.
 */
using System.Collections.Generic; 
using UnityEngine;
using BonsaiFramework;

public class UnitCenter
{
    public enum TEAM_KIND
    {
        TOWER,
        RAID
    }

    /// <summary>
    /// InitHeroSlot fills each team list with this many -1 entries.
    /// </summary>
    public const int tower_max = 4;
    public const int raid_max = 10;
    
    public static int star_max = 5;    

    // 인벤에서 유닛 제거    
    public static void RemoveUnit(int unique_no)
    {
        // Finds the unit by unique_no; if it is missing, the call does nothing.
        Unit unit = UserData.Instance.unit_inventory.Find(x => 
            x.unique_no == unique_no
        );

        if(unit == null)
            return;

        UserData.Instance.unit_inventory.Remove(unit);        

        // The team slot is blanked to -1 rather than removed, so positions and list length stay
        // the same. Only the first match is cleared, and nothing is saved here.
        if(UserData.Instance.team_tower.Contains(unique_no))
        {
            int index = UserData.Instance.team_tower.IndexOf(unique_no);
            UserData.Instance.team_tower[index] = -1;
        }

        if(UserData.Instance.team_raid.Contains(unique_no))
        {
            int index = UserData.Instance.team_raid.IndexOf(unique_no);
            UserData.Instance.team_raid[index] = -1;
        }
    }
    
    public static void AddInventory(UnitData data)
    {
        // Only level, star, index and unique_no are stored; computed stats on the UnitData are
        // not.
        Unit unit = new Unit(data.level, data.star, data.index, data.unique_no);
        UserData.Instance.unit_inventory.Add(unit);
    }

    public static UnitData GetInventoryFromIndex(int index)
    {
        // index is a position in unit_inventory, not a unique_no or a hero index.
        Unit unit = UserData.Instance.unit_inventory[index];
        return new UnitData(unit.level, unit.star, unit.index, unit.unique_no);
    }

    public static UnitData GetInventoryFromUniqueNo(int unique_no)
    {
        Unit unit = UserData.Instance.unit_inventory.Find(x => 
            x.unique_no == unique_no
        );

        if(unit == null)
            return null;

        return new UnitData(unit.level, unit.star, unit.index, unit.unique_no);
    }

    public static void SetInventoryFromLevel(UnitData unit_data)
    {
        Unit find = UserData.Instance.unit_inventory.Find(x =>
            x.unique_no == unit_data.unique_no
        );

        // Only level is written back, and the unique_no is expected to be in the inventory.
        find.level = unit_data.level;
    }

    public static bool IsTeam(int unique_no)
    {
        return UserData.Instance.team_tower.Contains(unique_no) || UserData.Instance.team_raid.Contains(unique_no);
    }

    public static UnitData MakeUnit(int star)
    {
        // The hero index comes from HeroTable.GetHeroSummonIndex.
        return MakeUnit(star, HeroTable.GetHeroSummonIndex());
    }

    public static UnitData MakeUnit(int star, int index)
    {
        // New units start at level 1 with a fresh unique_no and are not in the inventory until
        // AddInventory is called.
        UnitData unit_data = new UnitData(1, star, index);
        unit_data.unique_no = UserData.Instance.GetUniqueNo();

        return unit_data;
    }    

	public static void InitHeroSlot(TEAM_KIND team)
    {
		switch(team)
        {
            case TEAM_KIND.TOWER:
                UserData.Instance.team_tower.Clear();
                for (int i = 0; i < tower_max; i ++)
					UserData.Instance.team_tower.Add(-1);
            break;
            
            case TEAM_KIND.RAID:
                UserData.Instance.team_raid.Clear();
                for (int i = 0; i < raid_max; i ++)
					UserData.Instance.team_raid.Add(-1);
            break;
        }
        
        // Saved under the label "Remove Slot" for either team, as SetHeroSlot also does.
        UserData.Instance.Save("Remove Slot");
    }

    public static void SetHeroSlot(TEAM_KIND team, int slot, int unique_no)
    {
        switch(team)
        {
            case TEAM_KIND.TOWER:
                // slot must lie within the list InitHeroSlot built: 0 to 3 for the tower, 0 to 9
                // for the raid.
                UserData.Instance.team_tower[slot] = unique_no;
				break;

            case TEAM_KIND.RAID:
				UserData.Instance.team_raid[slot] = unique_no;
				break;
		}

        UserData.Instance.Save("Remove Slot");
	}
	
	public static UnitData GetHeroSlot(TEAM_KIND team, int slot)
    {
        int unique_no = -1;
        UnitData unit = null;

        switch(team)
        {
            case TEAM_KIND.TOWER:
				unique_no = UserData.Instance.team_tower[slot];
				// A filled slot can still yield null if its unit has since left the inventory.
				if(unique_no == -1)
					return null;
				
                return GetInventoryFromUniqueNo(unique_no);
            
            case TEAM_KIND.RAID:
                unique_no = UserData.Instance.team_raid[slot];
				if(unique_no == -1)
					return null;

				return GetInventoryFromUniqueNo(unique_no);
		}

        // Reached only for a team value outside the two cases, and returns null.
        return unit;
    }

    public static int GetTeamSlotCount(TEAM_KIND team)
    {
		// Counts the slots that are not -1; a tower team with two heroes gives 2.
		int count = 0;

        switch(team)
        {
			case TEAM_KIND.TOWER:
				for(int i = 0; i < UserData.Instance.team_tower.Count; i ++)
				{
					if(UserData.Instance.team_tower[i] != -1)
						count ++;    
				}
            break;

			case TEAM_KIND.RAID:
				for(int i = 0; i < UserData.Instance.team_raid.Count; i ++)
				{
					if(UserData.Instance.team_raid[i] != -1)
						count ++;    
				}
            break;
		}

		return count;
	}

    public static int FindTeamSlotBlankIndex(TEAM_KIND team)
    {
        switch(team)
        {
            case TEAM_KIND.TOWER:
                for(int i = 0; i < UserData.Instance.team_tower.Count; i ++)
                {
                    if(UserData.Instance.team_tower[i] == -1)
                        return i;    
                }
            break;

			case TEAM_KIND.RAID:
                for(int i = 0; i < UserData.Instance.team_raid.Count; i ++)
                {
                    if(UserData.Instance.team_raid[i] == -1)
                        return i;    
                }
            break;
		}
		
        // -1 here means the team has no blank slot.
        return -1;
	}

	public static List<UnitData> GetHeroTeamBase(List<int> team)
    {
        List<UnitData> team_units = new List<UnitData>();

		for (int i = 0; i < team.Count; i ++)
		{
			// Empty slots and units no longer in the inventory are dropped, so the result can be
			// shorter than the team list.
			if(team[i] == -1)
				continue;

			UnitData unit = GetInventoryFromUniqueNo(team[i]);
			if(unit != null)
				team_units.Add(unit);
		}

		return GetHeroTeam(team_units);
	}

    public static UnitData GetHeroTeamTotal(List<UnitData> units)
    {
        List<UnitData> team = GetHeroTeam(units);
        UnitData total = new UnitData();
        
        // Sums every member: attacks of 50, 60 and 70 give a total attack of 180.
        for (int i = 0; i < team.Count; i ++)
        {
            total.hp += team[i].hp;
            total.attack += team[i].attack;
            total.speed += team[i].speed;
            total.defence += team[i].defence;
        }
        
        return total;
    }

	static List<UnitData> GetHeroTeam(List<UnitData> units)
    {
        List<UnitData> team_units = new List<UnitData>();

        for (int i = 0; i < units.Count; i ++)
        {
            HeroTable hero_table = CSVData.HeroList.Find(delegate(HeroTable m)
			{
				return m.Index == units[i].index;
			});

			HeroStatTable hero_stat_table = CSVData.HeroStatList.Find(delegate(HeroStatTable m)
			{
				return m.Star == units[i].star && m.GetClassKind() == hero_table.GetClassKind();
			});
			            
            // Rebuilt as a HERO from level, star and index before its stats are computed.
            UnitData unit_data = new UnitData(UnitData.KIND.HERO, (int)units[i].level, (int)units[i].star, (int)units[i].index);
            unit_data = GetUnitStats(unit_data);
            team_units.Add(unit_data);
        }

        return team_units;
    }

    public static UnitData GetUnitStats(UnitData base_unit)
    {        
        HeroTable hero_table = CSVData.HeroList.Find(x => 
            x.Index == base_unit.index
        );

        HeroStatTable hero_stat_table = CSVData.HeroStatList.Find(x =>
            x.Star == base_unit.star && x.GetClassKind() == hero_table.GetClassKind()
        );

        UnitData unit_data = new UnitData(UnitData.KIND.HERO, base_unit.level, base_unit.star, base_unit.index);

        // A level above the star row's LV_MAX quits the application and returns the unit with its
        // stats unset.
        if(base_unit.level > hero_stat_table.LV_MAX)
        {
            Application.Quit();
            return unit_data;
        }

        // Each stat is base + ADD × hero value + ADD × (level − 1). For example, HP 100, HP_ADD
        // 10, hero HP 3 and level 5 give 100 + 30 + 40 = 170.
        unit_data.hp = hero_stat_table.HP + hero_stat_table.HP_ADD * hero_table.HP + hero_stat_table.HP_ADD * ((int)base_unit.level - 1);
        unit_data.attack = hero_stat_table.ATK + hero_stat_table.ATK_ADD * hero_table.ATK + hero_stat_table.ATK_ADD * ((int)base_unit.level - 1);
        unit_data.speed = hero_stat_table.SPD + hero_stat_table.SPD_ADD * hero_table.SPD + hero_stat_table.SPD_ADD * ((int)base_unit.level - 1);
        unit_data.defence = hero_stat_table.DEF + hero_stat_table.DEF_ADD * hero_table.DEF + hero_stat_table.DEF_ADD * ((int)base_unit.level - 1);
        unit_data.class_kind = hero_table.GetClassKind();
        // unique_no is carried over from the unit passed in.
        unit_data.unique_no = base_unit.unique_no;

        return unit_data;
    }
}

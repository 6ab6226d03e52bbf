/*
 * Drives the game process through its equipment screen and checks both the printed screen tree and
 * the save it leaves behind. Save builds a save with four heroes, the listed items and the slot
 * assignment. Menu plays a fixed opening that reaches the equipment menu, then the test's own
 * commands, and fails on any exception written to standard error. Under cuts one named node and
 * its deeper-indented children out of the output, so each assertion sees only that block. Tests
 * that print several screens in one run find each screen by searching for the next Menu_Equipments
 * after an offset.
 */
using System.Collections.Generic;
using Xunit;

public class EquipmentTests
{
    // Equipment indices of EquipmentsTable.csv: 1 Weapon C ATK 10, 3 Weapon A ATK 60, 5 Weapon SS ATK 400,
    // 7 Armor B DEF 20, 13 Helmet A HP 600, 16 Boots C SPD 10. Unique numbers are 5, 6, ... in order.
    static string Save(int[] equips, int[] equipped)
    {
        UserData data = new UserData();
        data.display_name = "Tester";
        data.is_review = true;
        data.daily_get_day = 2;
        data.key = 5;
        // Four level-1, one-star heroes of indices 1, 4, 7 and 10 with unique numbers 1 to 4,
        // using the level, star, index, unique_no order that HeroTests' save builder relies on.
        for (int i = 0; i < 4; i++) data.unit_inventory.Add(new Unit(1, 1, 1 + i * 3, i + 1));
        data.team_tower[0] = 1;
        for (int i = 0; i < 4; i++) data.team_raid[i] = i + 1;
        // Starts at 4 because the heroes took 1 to 4, and ++no pre-increments, so the items get 5,
        // 6, 7 and so on. For example, { 5, 13, 16 } becomes 5 = Weapon SS, 6 = Helmet A, 7 =
        // Boots C.
        int no = 4;
        foreach (int index in equips) data.equip_inventory.Add(new Equip(index, ++no));
        // The last number handed out, so anything the game creates later is numbered above these
        // items.
        data.unique_count = no;
        // Copies slot by slot. The values are unique numbers, with -1 for an empty slot.
        for (int i = 0; i < equipped.Length; i++) data.equip_list[i] = equipped[i];
        // A fresh temporary folder on each call, so tests running in parallel never share a save.
        string dir = GameRun.NewSave();
        GameRun.WriteSave(dir, data);
        return dir;
    }

    static string Menu(string save, params string[] commands)
    {
        // Waits, answers the start-up notice, opens the equipment menu and waits for it before the
        // test's commands run.
        List<string> all = new List<string> { "wait 1", "click btn_ok", "click btn_equipments", "wait 1" };
        all.AddRange(commands);
        string output = GameRun.Play(save, all.ToArray());
        // LastErrors is thread-static, so it holds the run just made on this thread.
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        return output;
    }

    /// <summary>The first line (from `from` on) naming `name` and the lines indented under it.</summary>
    static string Under(string text, string name, int from = 0)
    {
        // Removing \r keeps Windows line endings from leaving a trailing character that breaks the
        // exact-name match below.
        string[] lines = text.Substring(from).Replace("\r", "").Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string t = lines[i].TrimStart();
            // A line must be the name alone or the name followed by a space, so "item_1" does not
            // match "item_10".
            if (t != name && !t.StartsWith(name + " ")) continue;
            int indent = lines[i].Length - t.Length;
            List<string> block = new List<string> { lines[i] };
            // Takes following lines while they are indented deeper than the match. A blank line or
            // a sibling at the same depth ends the block.
            for (int j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > indent; j++)
                block.Add(lines[j]);
            return string.Join("\n", block);
        }
        // An empty string stands for "not on screen", which the tests check with Assert.Equal("",
        // ...).
        return "";
    }

    static int LastShow(string output) { return output.LastIndexOf("Menu_Equipments"); }

    [Fact]
    public void EquippedItemsFillSlotsAndTotals_AGoneItemLeavesItsSlotEmpty()
    {
        // Armor and boots slots hold unique_no 99, which no item has.
        string output = Menu(Save(new[] { 5, 13, 16 }, new[] { 5, 99, 6, 99 }), "wait 1", "show");
        Assert.Contains("lb_grade \"SS\"", Under(output, "slots_0"));
        Assert.Contains("go_empty", Under(output, "slots_1"));
        Assert.Contains("lb_grade \"A\"", Under(output, "slots_2"));
        Assert.Contains("go_empty", Under(output, "slots_3"));
        Assert.Contains("lb_number \"600\"", Under(output, "stat_team_hp"));
        Assert.Contains("lb_number \"400\"", Under(output, "stat_team_atk"));
        Assert.Contains("lb_number \"0\"", Under(output, "stat_team_spd"));
    }

    [Fact]
    public void MenuListsSortsFiltersAndCountsTheBag()
    {
        // Six items numbered 5 to 10 against the bag's 30. The last one, unique 10, is index 3.
        string output = Menu(Save(new[] { 1, 5, 7, 13, 16, 3 }, new[] { -1, -1, -1, -1 }),
            "show", "click btn_sort", "show", "click slots_2/btn_slot", "show",
            "click btn_all", "click btn_sort", "click btn_sort", "click btn_sort", "click btn_sort", "click btn_sort", "show");
        string first = Under(output, "Menu_Equipments");
        Assert.Contains("lb_equip_count \"6 / 30\"", first);
        Assert.Contains("lb_sort \"Latest\"", first);
        Assert.DoesNotContain("go_select", first);
        Assert.DoesNotContain("tip", first);
        // Latest: newest first (unique_no 10 = index 3, Weapon A).
        Assert.Contains("lb_attack \"ATK 60\"", Under(first, "item_0"));
        // Searches past the first screen's marker to find where the second screen begins.
        int second = output.IndexOf("Menu_Equipments", output.IndexOf("Menu_Equipments") + 1);
        string grade = Under(output, "Menu_Equipments", second);
        Assert.Contains("lb_sort \"Grade\"", grade);
        Assert.Contains("lb_grade \"SS\"", Under(grade, "item_0"));
        // With six items, item_5 is the last one, and a C item sorts last by grade.
        Assert.Contains("lb_grade \"C\"", Under(grade, "item_5"));
        // Helmet slot selected: only the helmet, with its compare line.
        int third = output.IndexOf("Menu_Equipments", second + 1);
        string helmet = Under(output, "Menu_Equipments", third);
        Assert.Contains("go_select", Under(helmet, "slots_2"));
        // The helmet slot is empty, so the whole 600 HP counts as the gain.
        Assert.Contains("lb_compare \"HP +600 ATK 0 SPD 0 DEF 0\"", Under(helmet, "item_0"));
        Assert.DoesNotContain("item_1", helmet);
        // "all" shows every item again, and the sort has cycled back to Latest.
        string all = Under(output, "Menu_Equipments", LastShow(output));
        Assert.Contains("lb_sort \"Latest\"", all);
        Assert.Contains("item_5", all);
        Assert.DoesNotContain("go_select", all);
        Assert.DoesNotContain("lb_compare", all);
    }

    [Fact]
    public void EmptyListShowsTheTip()
    {
        // The bag holds a single weapon, so filtering by slots_3 (boots) leaves nothing to list.
        string output = Menu(Save(new[] { 1 }, new[] { -1, -1, -1, -1 }), "click slots_3/btn_slot", "show");
        Assert.Contains("tip [shown]", Under(output, "Menu_Equipments"));
        Assert.DoesNotContain("item_0", Under(output, "Menu_Equipments"));
    }

    [Fact]
    public void ClickingAnItemWithASlotSelectedEquipsIt()
    {
        // The weapons get unique numbers 5 (C, ATK 10), 6 (SS) and 7 (A). The weapon slot starts
        // with unique 5.
        string save = Save(new[] { 1, 5, 3 }, new[] { 5, -1, -1, -1 });
        // Weapon slot, latest first: item_0 = index 3 (A), item_1 = index 5 (SS, unique 6), item_2 = index 1 (C, equipped).
        string output = Menu(save, "click slots_0/btn_slot", "click item_1/btn_select", "wait 1", "show");
        string menu = Under(output, "Menu_Equipments");
        Assert.Contains("lb_grade \"SS\"", Under(menu, "slots_0"));
        Assert.Contains("go_equip", Under(menu, "item_1"));
        Assert.DoesNotContain("go_equip", Under(menu, "item_2"));
        // Compared against the newly equipped SS: 60 - 400 = -340.
        Assert.Contains("lb_compare \"HP 0 ATK -340 SPD 0 DEF 0\"", Under(menu, "item_0"));
        Assert.Contains("lb_number \"400\"", Under(menu, "stat_team_atk"));
        // The weapon slot now stores unique 6 instead of 5.
        Assert.Equal(new List<int> { 6, -1, -1, -1 }, GameRun.ReadSave(save).equip_list);
    }

    [Fact]
    public void ClickingAnItemWithNoSlotSelectedOpensItsDetail()
    {
        // The helmet gets unique 5 and the SS weapon gets unique 6.
        string save = Save(new[] { 13, 5 }, new[] { -1, -1, -1, -1 });
        // Latest first: item_1 is the helmet.
        string output = Menu(save, "click item_1/btn_select", "wait 0.5", "show", "click btn_close", "wait 0.5", "show");
        string popup = Under(output, "Popup_EquipmentsInfo");
        Assert.Contains("lb_grade \"A\"", popup);
        Assert.Contains("lb_kind \"Helmet\"", popup);
        Assert.Contains("lb_hp \"600\"", popup);
        Assert.Contains("lb_atk \"0\"", popup);
        // After btn_close, the last screen has no popup node, so Under returns "".
        Assert.Equal("", Under(output, "Popup_EquipmentsInfo", LastShow(output)));
        // Opening the detail popup must not equip anything.
        Assert.Equal(new List<int> { -1, -1, -1, -1 }, GameRun.ReadSave(save).equip_list);
    }

    [Fact]
    public void EquippedItemsAppearOnTowerAndRaidScreens()
    {
        // Uniques 5, 6 and 7 are the SS weapon, the B armor and the C boots. The helmet slot holds
        // -1.
        string tower = GameRun.Play(Save(new[] { 5, 7, 16 }, new[] { 5, 6, -1, 7 }),
            "wait 1", "click btn_ok", "click btn_tower", "wait 1", "click btn_enter", "wait 2", "show");
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        Assert.Contains("lb_grade \"SS\"", Under(tower, "equipment_list_0"));
        Assert.Contains("lb_grade \"B\"", Under(tower, "equipment_list_1"));
        // An empty slot prints no equipment_list_2 node at all.
        Assert.Equal("", Under(tower, "equipment_list_2"));
        Assert.Contains("lb_grade \"C\"", Under(tower, "equipment_list_3"));

        // The lone helmet, unique 5, sits in slot 2 of the raid screen.
        string raid = GameRun.Play(Save(new[] { 13 }, new[] { -1, -1, 5, -1 }),
            "wait 1", "click btn_ok", "click btn_raid", "wait 1", "click Menu_Raid/btn_raid", "wait 2", "show");
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        Assert.Equal("", Under(raid, "equipment_list_0"));
        Assert.Contains("lb_grade \"A\"", Under(raid, "equipment_list_2"));
        // RaidConfig.Init adds the helmet's 600 HP to the four heroes' 1,276.
        Assert.Contains("lb_number \"1,876\"", Under(raid, "hero_team"));
    }
}

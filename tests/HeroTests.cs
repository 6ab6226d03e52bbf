/*
 * Plays the hero, summon and card-book screens against saves built by MakeSave, then checks both
 * the printed screens and the save the game leaves. Play answers the start-up notice, opens one
 * main-menu button, runs the commands, and fails on any exception on standard error or any
 * "error:" line in the output. Shows splits the output at GemUI's key label, so s[0] is the first
 * `show`, s[1] the second, and so on. InOrder checks that texts appear in the given order within
 * one screen. All numbers below are traced from the saves each test builds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class HeroTests
{
    /// <summary>A save with heroes "level:star:index" (unique_no 1, 2, ...); hero 1 in the tower team.</summary>
    static string MakeSave(long gold, int gem, int bag, params string[] heroes)
    {
        string dir = GameRun.NewSave();
        UserData d = new UserData();
        d.display_name = "Tester";
        d.is_review = true;
        // LobbyTests expects no daily-bonus button at day 8, and 99 is well past that.
        d.daily_get_day = 99;
        d.gold = gold;
        d.gem = gem;
        d.unit_bag = bag;
        // Three owned cards, which the card book counts as "3 / 100".
        d.card_list.AddRange(new[] { 1, 7, 14 });
        for (int i = 0; i < heroes.Length; i++)
        {
            // For example, "20:2:7" gives level 20, two stars and index 7, with unique_no set to
            // its position plus one. A part that is not a number throws FormatException.
            int[] p = heroes[i].Split(':').Select(int.Parse).ToArray();
            d.unit_inventory.Add(new Unit(p[0], p[1], p[2], i + 1));
        }
        d.team_tower[0] = 1;
        // Matches the last hero number, so summoned heroes are numbered after these.
        d.unique_count = heroes.Length;
        GameRun.WriteSave(dir, d);
        return dir;
    }

    /// <summary>Closes the news notice, opens a main-menu button, then runs the commands; the screen of each `show`.</summary>
    static string[] Play(string save, string menu, params string[] commands)
    {
        string output = GameRun.Play(save, new[] { "click btn_ok", "click " + menu, "wait 1" }.Concat(commands).ToArray());
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        // The game prints "error:" when a command can't be carried out, as LobbyTests' mission
        // test shows, so any such line fails these tests.
        Assert.DoesNotContain("error:", output);
        return Shows(output);
    }

    /// <summary>The screen of each `show` (each ends at GemUI's key label).</summary>
    static string[] Shows(string output) => Regex.Split(output, "  lb_key \"[^\"]*\"\n");

    /// <summary>
    /// Only the first part is checked on its own. A later part that is missing makes IndexOf return
    /// -1 and fails the comparison.
    /// </summary>
    static void InOrder(string screen, params string[] parts)
    {
        Assert.Contains(parts[0], screen);
        for (int i = 1; i < parts.Length; i++)
            Assert.True(screen.IndexOf(parts[i - 1]) < screen.IndexOf(parts[i]), parts[i - 1] + " before " + parts[i]);
    }

    [Fact]
    public void HeroListSortsFiltersAndSelects()
    {
        string save = MakeSave(1000, 100, 30, "10:1:1", "5:1:4", "20:2:7", "30:3:11");
        // This test calls GameRun.Play directly, so its first command clicks go_level_up with no
        // hero selected, and btn_ok dismisses the resulting message. The two sort clicks then
        // reach the Level sort.
        string[] s = Shows(GameRun.Play(save, "click btn_ok", "click btn_hero", "wait 0.2", "click go_level_up", "show", "click btn_ok", "wait 1",
            "click btn_sort", "click btn_sort", "show", "click btn_class", "show", "click item_0/btn_select", "show"));
        Assert.Contains("Select a hero first.", s[0]);
        Assert.Contains("lb_sort \"Level\"", s[1]);
        // The Level sort lists the highest level first.
        InOrder(s[1], "Lv.30", "Lv.20", "Lv.10", "Lv.5");
        Assert.Contains("lb_sort_class \"Warrior\"", s[2]);
        Assert.DoesNotContain("Wizard", s[2]);
        Assert.Contains("go_team [shown]", s[2]);
        Assert.Contains("go_level_up [button]", s[3]);
        // The selected slot shows the level-10 warrior, hero index 1.
        Assert.Contains("slot_unit\n        spr_unit [sprite warrior_1]\n        lb_level \"Lv.10\"", s[3]);
        // Exactly one list entry is marked as selected.
        Assert.Single(Regex.Matches(s[3], "go_select \\[shown\\]"));
    }

    [Fact]
    public void LevelUpSpendsGoldUpToTheStarsMax()
    {
        // Index 4 at level 8 with one star. The screen shows a cap of 10 and a cost of 800 at
        // level 8.
        string save = MakeSave(1800, 100, 30, "1:1:1", "8:1:4");
        string[] s = Play(save, "btn_hero", "click item_0/btn_select", "click go_level_up", "show",
            "click btn_levelup", "click btn_levelup", "click btn_levelup", "wait 1.2", "click Popup_LevelUpHero/btn_close", "show");
        Assert.Contains("lb_level \"Lv. 8 / 10\"", s[0]);
        Assert.Contains("lb_cost \"800\"", s[0]);
        // 1,800 - 100 = 1,700 spent on two levels: 800, then 900. The third click, at the cap,
        // spends nothing.
        Assert.Contains("lb_gold \"100\"", s[1]);
        Assert.Contains("slot_unit\n        spr_unit [sprite wizard_1]\n        lb_level \"Lv.10\"", s[1]);
        // Position 1 is the "8:1:4" hero.
        Assert.Equal(10, GameRun.ReadSave(save).unit_inventory[1].level);
        Assert.Equal(100, (long)GameRun.ReadSave(save).gold);
    }

    [Fact]
    public void EvolutionFailsKeepingBothThenSucceeds()
    {
        string save = MakeSave(5000, 100, 30, "10:1:1", "5:1:4", "20:2:7");
        // The failed attempt and then the success come from the fixed GAME_SEED that GameRun
        // passes to the game.
        string[] s = Play(save, "btn_hero", "click item_2/btn_select", "click go_evolution", "show", "click Unit_0/btn_select", "show",
            "click btn_evolution", "wait 3.5", "show", "click Popup_Evolution/btn_ok", "show",
            "click btn_evolution", "wait 1.2", "show", "click Popup_Evolution/btn_ok", "wait 0.5", "show");
        // Only one other hero is offered as material.
        Assert.Contains("Unit_0", s[0]);
        Assert.DoesNotContain("Unit_1", s[0]);
        Assert.Contains("lb_chance \"70%\"", s[1]);
        Assert.Contains("go_fail [shown]", s[2]);
        Assert.Contains("Popup_EvolutionHero", s[3]);
        // OK pressed as soon as it shows, before the merge move ends, still counts the success.
        Assert.Contains("Popup_Evolution\n      btn_ok [button]", s[4]);
        Assert.DoesNotContain("go_success [shown]", s[4]);
        Assert.Contains("go_slot_empty [shown]", s[5]);
        Assert.DoesNotContain("Popup_EvolutionHero", s[5]);
        // Two attempts took 2,000 of the 5,000 gold. Three heroes became two, both two-star, and
        // the tower slot that held hero 1 is now empty.
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(3000, (long)d.gold);
        Assert.Equal(new[] { 2, 2 }, d.unit_inventory.Select(u => u.star));
        Assert.Equal(-1, d.team_tower[0]);
    }

    [Fact]
    public void EvolutionNeedsMaxLevelAStarBelowFiveAndGold()
    {
        // With 500 gold, the four heroes cover every refusal: one below its level cap, one with
        // five stars, one with no usable material, and one blocked only by gold. Which item_ is
        // which depends on the list's default order.
        string save = MakeSave(500, 100, 30, "9:1:1", "50:5:4", "10:1:7", "20:2:2");
        string[] s = Play(save, "btn_hero", "click item_3/btn_select", "click go_evolution", "show", "click btn_ok",
            "click item_2/btn_select", "click go_evolution", "show", "click btn_ok", "click item_0/btn_select", "click go_evolution", "show",
            "click Popup_TeamFormation/btn_close", "click item_1/btn_select", "click go_evolution", "click Unit_0/btn_select", "click btn_evolution", "show");
        Assert.Contains("max level before evolving", s[0]);
        Assert.Contains("already has the most stars", s[1]);
        Assert.Contains("go_empty [shown]", s[2]);
        Assert.Contains("Not enough gold. Open the gold shop?", s[3]);
        // No refusal removes a hero.
        Assert.Equal(4, GameRun.ReadSave(save).unit_inventory.Count);
    }

    [Fact]
    public void ReleaseRemovesTheHeroButNotTheLastOne()
    {
        // The first release leaves one hero. The second try is refused because only one hero is
        // left.
        string save = MakeSave(1000, 100, 30, "10:1:1", "5:1:4");
        string[] s = Play(save, "btn_hero", "click item_1/btn_select", "click go_return", "click btn_return", "show",
            "click item_0/btn_select", "click go_return", "show");
        Assert.Contains("lb_equip_count \"1 / 30\"", s[0]);
        Assert.Contains("You cannot release your last hero.", s[1]);
        UserData d = GameRun.ReadSave(save);
        // The hero left has unique_no 2, so item_1 was hero 1, which is why the tower slot is
        // cleared.
        Assert.Equal(2, d.unit_inventory.Single().unique_no);
        Assert.Equal(-1, d.team_tower[0]);
    }

    [Fact]
    public void BagUpgradeSpendsGemsUntilTooFew()
    {
        // 40 gems and a bag of 30.
        string save = MakeSave(1000, 40, 30, "10:1:1");
        string[] s = Play(save, "btn_hero", "click btn_upgradebag", "click btn_upgrade", "show", "click btn_upgrade", "show");
        // After one upgrade the bag is 35 and the label offers 40 next. The test expects the gems
        // to fall to 10, which is too few for a second upgrade.
        Assert.Contains("lb_count \"35 > 40\"", s[0]);
        Assert.Contains("lb_equip_count \"1 / 35\"", s[0]);
        Assert.Contains("Not enough gems. Open the gem shop?", s[1]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(35, d.unit_bag);
        Assert.Equal(10, (int)d.gem);
    }

    [Fact]
    public void SummonFreeOnceThenForGems()
    {
        // 300 gems. The ten-pull costs 270, leaving 30.
        string save = MakeSave(1000, 300, 30, "10:1:1");
        string[] s = Play(save, "btn_summon", "show", "click btn_free", "wait 0.5", "show", "click Popup_Summon/btn_close",
            "click item_3/btn_summon", "wait 0.5", "show", "click Popup_Summon/btn_close", "show");
        Assert.Contains("lb_cost \"270\"\n        lb_cost_kind \"GEM\"\n        lb_count \"x10\"", s[0]);
        Assert.Contains("btn_free", s[0]);
        Assert.Contains("units_0", s[1]);
        Assert.DoesNotContain("units_1", s[1]);
        Assert.Contains("units_9", s[2]);
        Assert.Contains("screen_store [shown]", s[3]);
        // 1 starting hero + 1 free pull + 10 from the ten-pull = 12.
        Assert.Contains("lb_equip_count \"12 / 30\"", s[3]);
        Assert.DoesNotContain("btn_free", s[3]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(30, (int)d.gem);
        Assert.True(d.is_free_summon);
        // Summoning feeds mission 3, and the test expects its count at 5 afterwards.
        Assert.Equal(5, d.mission_list.Single(m => m.index == 3).count);
    }

    [Fact]
    public void SummonRefusedWithoutGemsGoldOrRoom()
    {
        // 500 gold, 10 gems, and a bag of 3 holding 2 heroes, so there is room for only one more.
        // Each buy hits a different refusal, and btn_no dismisses each prompt.
        string save = MakeSave(500, 10, 3, "10:1:1", "5:1:4");
        string[] s = Play(save, "btn_summon", "click item_2/btn_summon", "show", "click btn_no", "click item_1/btn_summon", "show",
            "click btn_no", "click item_3/btn_summon", "show", "click btn_yes", "show");
        Assert.Contains("Not enough gems.", s[0]);
        Assert.Contains("Not enough gold.", s[1]);
        Assert.Contains("The bag is full.", s[2]);
        // Answering yes to the full-bag prompt opens the bag upgrade.
        Assert.Contains("Popup_UpgradeBag", s[3]);
        Assert.Equal(2, GameRun.ReadSave(save).unit_inventory.Count);
        // A full bag refuses the free pull too, and keeps it for later.
        string full = MakeSave(500, 10, 1, "10:1:1");
        s = Play(full, "btn_summon", "click btn_free", "show", "click btn_no", "show", "quit");
        Assert.Contains("The bag is full.", s[0]);
        Assert.Contains("btn_free", s[1]);
        Assert.False(GameRun.ReadSave(full).is_free_summon);
    }

    [Fact]
    public void CardBookFiltersByGradeAndMarksOwned()
    {
        string save = MakeSave(1000, 100, 30, "10:1:1");
        // Three sort clicks reach the Epic filter, and a fourth reaches the next grade.
        // btn_newworld is refused with only 3 cards owned.
        string[] s = Play(save, "btn_card", "show", "click btn_sort", "click btn_sort", "click btn_sort", "show",
            "click btn_sort", "show", "click btn_newworld", "show");
        Assert.Contains("lb_card_count \"3 / 100\"", s[0]);
        Assert.Contains("item_0\n          spr_card [sprite card_001]\n          lb_index \"1\"\n        item_1", s[0]);
        // Card 2 is not owned, so it shows the lock.
        Assert.Contains("lb_index \"2\"\n          go_lock [shown]", s[0]);
        Assert.Contains("lb_grade \"Epic\"", s[1]);
        // Cards 1, 7 and 14 are owned. The Epic view counts 12 owned there and no longer lists
        // card 1.
        Assert.Contains("lb_select_index \"12\"", s[1]);
        Assert.DoesNotContain("lb_index \"1\"", s[1]);
        Assert.Contains("lb_grade \"Lengendary\"", s[2]);
        Assert.Contains("Collect 100 cards to open the portal.", s[3]);
    }
}

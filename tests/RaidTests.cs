/*
 * Drives the raid mode end to end through GameRun. Each test writes a save, plays a command script
 * that starts on the raid menu, and checks both the printed screens and the save read back
 * afterwards. Play puts the route from the lobby in front of the test's commands and splits the
 * output at each "--" command, so s[0], s[1] and so on are the screens printed between separators,
 * in script order. Save builds the shared starting state and takes an optional delegate that edits
 * it before it is written; WeakTeam is one such edit. BossSlider and Grade pull single values out
 * of a screen and out of the equipment table.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class RaidTests
{
    /// <summary>
    /// Play puts this in front of every script; the trailing wait lets the raid menu open before
    /// the test's own commands run.
    /// </summary>
    static readonly string[] ToRaidMenu = { "click btn_ok", "click btn_raid", "wait 1" };

    /// <summary>Eight heroes (Lv.20, three stars), five of them in the raid team, five keys; boss 1 (Warrior: HP 3000 doubled).</summary>
    static string Save(Action<UserData> change = null)
    {
        // Using the summary's boss numbers, 3000 doubled gives the 6,000 that the tests expect as
        // boss 1's full HP.
        UserData data = new UserData();
        data.display_name = "Tester";
        // Unique numbers 1 to 8 follow the loop counter, so team_raid can refer to heroes by i.
        for (int i = 1; i <= 8; i++) data.unit_inventory.Add(new Unit(20, 3, i, i));
        // Slots 0 to 4 hold heroes 1 to 5, which the first test reads as 5 of 10.
        for (int i = 0; i < 5; i++) data.team_raid[i] = i + 1;
        data.unique_count = 8;
        data.key = 5;
        data.is_review = true;
        data.daily_get_day = 99;
        // This runs last, so a test's edits override the values set above.
        if (change != null) change(data);
        string dir = GameRun.NewSave();
        GameRun.WriteSave(dir, data);
        return dir;
    }

    /// <summary>Four Lv.1 one-star heroes: a team that loses to the later bosses.</summary>
    static void WeakTeam(UserData d)
    {
        d.unit_inventory.Clear();
        for (int i = 0; i < 4; i++) d.unit_inventory.Add(new Unit(1, 1, 1 + 3 * i, i + 1));
        for (int i = 0; i < 10; i++) d.team_raid[i] = i < 4 ? i + 1 : -1;
    }

    static string[] Play(string save, params string[] commands)
    {
        // The route and the test commands go into one array so that they run in one session.
        string[] all = new string[ToRaidMenu.Length + commands.Length];
        ToRaidMenu.CopyTo(all, 0);
        commands.CopyTo(all, ToRaidMenu.Length);
        string output = GameRun.Play(save, all);
        // The test fails on any exception logged during the run, even if the screens looked right.
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        // "--" is not a game command, so each one prints this error line; splitting on it gives n
        // + 1 chunks for n separators.
        return output.Split("error: unknown command '--'");
    }

    static string BossSlider(string show)
    {
        // The search starts at "monster_team" so that the first slider_hp matched is the boss bar
        // and not a hero's. It returns the slider text, e.g. "0.50", or an empty string when
        // nothing matches.
        return Regex.Match(show.Substring(show.IndexOf("monster_team")), @"slider_hp \[slider ([0-9.]+)\]").Groups[1].Value;
    }

    [Fact]
    public void RaidMenuEditsTheTeamShowsTheBossAndEnters()
    {
        string save = Save();
        // Slot 5 is empty in this save, so equipping Unit_0 there raises the count to 6; removing
        // slot 0 drops it back to 5 and leaves the array checked below.
        string[] s = Play(save, "show", "--", "click slots_5/btn_equip", "click Unit_0/btn_select", "show", "--",
            "click slots_0/btn_remove", "show", "--", "click Menu_Raid/btn_raid", "wait 1.5", "show");
        Assert.Contains("lb_raid_stage \"BOSS L. 1\"", s[0]);
        // Entering costs this one key, so the saved keys go from 5 to 4.
        Assert.Contains("lb_raid_key \"x1\"", s[0]);
        Assert.Contains("lb_reward_text \"Equipment C~B\n2,000G\"", s[0]);
        Assert.Contains("lb_raid_hp \"????? / ?????\"", s[0]);
        Assert.Contains("lb_team_count \"5 / 10\"", s[0]);
        Assert.Contains("lb_team_count \"6 / 10\"", s[1]);
        Assert.Contains("lb_team_count \"5 / 10\"", s[2]);
        Assert.Contains("Popup_ReadyGo", s[3]);
        Assert.Contains("lb_boss_level \"L.1\"", s[3]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(4, (int)d.key);
        Assert.Equal(new[] { -1, 2, 3, 4, 5, 6, -1, -1, -1, -1 }, d.team_raid.ToArray());
        // Entry opened a new window, and only a lower bound is checked because the exact remaining
        // time depends on how long the run took.
        Assert.True(d.raid_remain_time > 3500);
        Assert.Equal(6000L, (long)d.raid_hp);
    }

    [Fact]
    public void ResetChargesGemsEndsTheWindowAndRefillsTheBoss()
    {
        // A boss at 2,500 of 6,000 with time left gives the reset something to refill.
        string save = Save(d => { d.raid_remain_time = 1000; d.raid_hp = 2500; });
        string[] s = Play(save, "show", "--", "click btn_raid_reset", "show", "--", "click btn_reset", "show");
        Assert.Contains("lb_raid_hp \"2,500 / 6,000\"", s[0]);
        // The reset costs 10 gems, which leaves the 90 checked on the next screen and in the save.
        Assert.Contains("lb_cost \"10\"", s[1]);
        Assert.Contains("lb_raid_hp \"????? / ?????\"", s[2]);
        Assert.Contains("lb_remain_time \"00:00\"", s[2]);
        Assert.Contains("lb_gem \"90\"", s[2]);
        UserData saved = GameRun.ReadSave(save);
        Assert.Equal(90, (int)saved.gem);
        Assert.Equal(6000L, (long)saved.raid_hp);
        Assert.True(saved.raid_remain_time <= 0);
    }

    [Fact]
    public void ResetIsRefusedWithTooFewGems()
    {
        // Five gems is below the 10-gem reset cost, so the reset is refused and both gems and
        // stored HP stay as written.
        string save = Save(d => { d.gem = 5; d.raid_remain_time = 1000; d.raid_hp = 2500; });
        string[] s = Play(save, "click btn_raid_reset", "click btn_reset", "show");
        Assert.Contains("Not enough gems. Open the gem shop?", s[0]);
        Assert.Contains("lb_raid_hp \"2,500 / 6,000\"", s[0]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(5, (int)d.gem);
        Assert.Equal(2500L, (long)d.raid_hp);
    }

    [Fact]
    public void FightStartsFromStoredHpAfterTheCountdownPausesAndSpeedsUp()
    {
        // Boss 2's full HP is 8,000 (see the kill test), so a stored 4,000 starts the bar at 4000
        // / 8000 = 0.50.
        string save = Save(d => { WeakTeam(d); d.raid_index = 2; d.raid_hp = 4000; d.raid_remain_time = 1000; });
        // s[1] comes after 3 seconds of fighting and a pause, s[2] after one more paused second,
        // and s[3] after one second at double speed.
        string[] s = Play(save, "click Menu_Raid/btn_raid", "wait 1.5", "show", "--", "wait 3", "click btn_pause", "show", "--",
            "wait 1", "show", "--", "click btn_resume", "click btn_game_speed", "wait 1", "show");
        Assert.Contains("Popup_ReadyGo", s[0]);
        Assert.Contains("lb_number \"4,000\"", s[0]);
        Assert.Equal("0.50", BossSlider(s[0]));
        Assert.Contains("Popup_Pause", s[1]);
        Assert.NotEqual("0.50", BossSlider(s[1]));
        Assert.Equal(BossSlider(s[1]), BossSlider(s[2]));
        Assert.Contains("lb_game_speed \"X2\"", s[3]);
        // The invariant culture parses the dot in the slider text; a lower value after the
        // double-speed second shows that the fight went on.
        Assert.True(float.Parse(BossSlider(s[3]), System.Globalization.CultureInfo.InvariantCulture) < float.Parse(BossSlider(s[2]), System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void PauseOverTheCountdownLeavesTheBackKeyToTheScene()
    {
        // The pause comes while the ready-go countdown may still be up; after resuming, the back
        // key must reach the scene's quit prompt.
        string[] s = Play(Save(), "click Menu_Raid/btn_raid", "wait 1.5", "click btn_pause", "show", "--", "click btn_resume", "back", "show");
        Assert.Contains("Popup_Pause", s[0]);
        Assert.DoesNotContain("Popup_ReadyGo", s[0]);
        Assert.Contains("Do you want to quit the game?", s[1]);
    }

    [Fact]
    public void KillPaysGoldAndEquipmentMovesToTheNextBossAndReturnsToTheRaidMenu()
    {
        string save = Save();
        // Six seconds lets the default team kill boss 1. Closing both result popups returns to the
        // raid menu, and the last commands reach the main menu's achievement list.
        string[] s = Play(save, "click Menu_Raid/btn_raid", "wait 6", "show", "--",
            "click Popup_PickEquipments/btn_close", "click Popup_RaidResult/btn_close", "wait 2", "show",
            "click btn_ok", "click Menu_Raid/btn_back", "wait 1", "click btn_achievement");
        Assert.Contains("lb_hp \"0 / 6,000\"", s[0]);
        Assert.Contains("lb_reward_gold \"2,000G\"", s[0]);
        Assert.Contains("Popup_PickEquipments", s[0]);
        Assert.Contains("lb_raid_stage \"BOSS L. 2\"", s[1]);
        Assert.Contains("lb_raid_hp \"8,000 / 8,000\"", s[1]);
        // The default 1,000 gold plus the 2,000G reward makes 3,000.
        Assert.Contains("lb_gold \"3,000\"", s[1]);
        // Carriage returns are stripped so that line endings don't break the match against the
        // expected achievement text.
        Assert.Contains(GameRun.Achievements(15), s[1].Replace("\r", ""));   // the world-boss kill, on the main menu's button
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(2, (int)d.raid_index);
        Assert.Equal(8000L, (long)d.raid_hp);
        Assert.Single(d.equip_inventory);
        int grade = Grade(d.equip_inventory[0].index);
        // Boss 1 advertises "Equipment C~B", and the single drop's grade from the table must be 1
        // or 2.
        Assert.InRange(grade, 1, 2);
        // Server statistics are kept as JSON in the save folder; the kill records boss 2 as the
        // top boss and adds a damage entry.
        string server = File.ReadAllText(Path.Combine(save, "playfab.json"));
        Assert.Matches("\"TopBoss\": 2", server);
        Assert.Contains("\"TopBossDamage\"", server);
    }

    /// <summary>The Grade column of the EquipmentsTable row with that index.</summary>
    static int Grade(int index)
    {
        foreach (string line in File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(Player).Assembly.Location), "Resources/CSV/EquipmentsTable.csv")))
            if (line.StartsWith(index + ",")) return int.Parse(line.Split(',')[2]);
        // -1 falls outside the InRange check, so a missing row fails the test.
        return -1;
    }

    [Fact]
    public void LossTakesOnlyTheDamageOffTheStoredHpAndPaysNothing()
    {
        // A Lv.1 four-hero team can't beat boss 5 within the 7.5 seconds waited.
        string save = Save(d => { WeakTeam(d); d.raid_index = 5; });
        string[] s = Play(save, "click Menu_Raid/btn_raid", "wait 7.5", "show");
        Assert.Contains("Popup_RaidResult", s[0]);
        Assert.DoesNotContain("go_kill", s[0]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(5, (int)d.raid_index);
        // The stored HP loses only the damage dealt, landing in a narrow band. Gold stays at the
        // default 1,000 and no equipment drops.
        Assert.InRange((long)d.raid_hp, 239000L, 239999L);
        Assert.Equal(1000L, (long)d.gold);
        Assert.Empty(d.equip_inventory);
    }

    [Fact]
    public void EntryIsRefusedWithoutFourHeroesBagRoomOrKeys()
    {
        // The default team has five heroes, so btn_team_reset runs first to empty it below four.
        Refused(Save(), "Put at least four heroes in the raid team.", 5, "click btn_team_reset");
        // A bag of size 1 that already holds one piece of equipment is full.
        Refused(Save(d => { d.equipment_bag = 1; d.equip_inventory.Add(new Equip(1, 20)); }), "The bag is full.", 5);
        Refused(Save(d => { d.key = 1; d.raid_index = 3; }), "Not enough keys for this raid.", 1);
    }

    static void Refused(string save, string notice, int keys, string first = "wait 0")
    {
        // The default first command "wait 0" does nothing, so one script serves the cases that
        // need no setup.
        string[] s = Play(save, first, "click Menu_Raid/btn_raid", "wait 1", "show");
        Assert.Contains(notice, s[0]);
        // With no RaidManager on screen the battle scene never loaded, and the keys check confirms
        // that none were spent.
        Assert.DoesNotContain("RaidManager", s[0]);
        Assert.Equal(keys, (int)GameRun.ReadSave(save).key);
    }
}

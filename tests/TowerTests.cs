/*
 * Exercises the tower mode: team editing, entry and auto-entry, floor battles and rewards, the
 * blessing popup, rebirth after defeat, and pausing. MakeSave writes heroes given as
 * "level:star:index" strings, and Enter returns the route from boot into a running battle, with
 * optional speed clicks. Climb keeps a run going by waiting a second at a time and then trying to
 * take a blessing. Each test plays one script through GameRun, cuts the output into screens with
 * Shows, and checks them along with the saved data.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TowerTests
{
    /// <summary>
    /// Four Lv.50 five-star heroes, enough to climb past floor 100 in the hundredth-floor test.
    /// </summary>
    static readonly string[] StrongTeam = { "50:5:1", "50:5:4", "50:5:7", "50:5:10" };

    /// <summary>A save with heroes "level:star:index"; the first `team` of them in the tower team.</summary>
    static string MakeSave(int gem, int team, int speed, params string[] heroes)
    {
        string dir = GameRun.NewSave();
        UserData d = new UserData();
        d.display_name = "Tester";
        d.is_review = true;
        d.daily_get_day = 99;
        d.gem = gem;
        d.game_speed = speed;
        for (int i = 0; i < heroes.Length; i++)
        {
            string[] p = heroes[i].Split(':');
            // Unique numbers start at 1 in list order, so the first `team` heroes go into
            // team_tower as i + 1.
            d.unit_inventory.Add(new Unit(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), i + 1));
            if (i < team) d.team_tower[i] = i + 1;
        }
        d.unique_count = heroes.Length;
        GameRun.WriteSave(dir, d);
        return dir;
    }

    /// <summary>Lobby -> tower menu -> enter; the battle has begun when these end.</summary>
    static List<string> Enter(int speed_clicks = 0)
    {
        // The first wait covers boot, and btn_ok closes the start-up popup before the lobby.
        List<string> c = new List<string> { "wait 3", "click btn_ok", "click btn_tower", "wait 1", "click btn_enter", "wait 1.5" };
        // Each click raises the speed one level and wraps after the save's top speed; from X1,
        // seven clicks reach X8 when game_speed is 8.
        for (int i = 0; i < speed_clicks; i++) c.Add("click btn_game_speed");
        return c;
    }

    /// <summary>Waits `seconds`, taking a blessing whenever the popup is up.</summary>
    static IEnumerable<string> Climb(int seconds, string stat = "items_1")
    {
        // The click is sent every second whether or not the popup is up; `stat` picks which
        // blessing is taken.
        for (int i = 0; i < seconds; i++) { yield return "wait 1"; yield return "click " + stat + "/btn_up"; }
    }

    static string Play(string save, IEnumerable<string> commands)
    {
        string output = GameRun.Play(save, commands.ToArray());
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        return output;
    }

    /// <summary>The screens printed by each `show` in the battle scene (each ends at EffectManager).</summary>
    static string[] Shows(string output) => output.Split("EffectManager\n  background [shown]\n");

    [Fact]
    public void MenuEditsTheTeamAndEntersTheTower()
    {
        string save = MakeSave(100, 3, 2, "5:2:1", "5:2:4", "5:2:7", "3:1:10");
        // s[0] is the menu before editing, s[1] after hero 4 fills slot 3 and hero 1 leaves slot
        // 0, and s[2] the battle.
        List<string> c = new List<string> { "wait 3", "click btn_ok", "click btn_tower", "wait 1", "show",
            "click slots_3/btn_equip", "wait 0.5", "click Unit_0/btn_select", "click slots_0/btn_remove", "wait 0.5", "show",
            "click btn_enter", "wait 2", "show" };
        string[] s = Shows(Play(save, c));
        Assert.Contains("lb_best_floor \"0F\"", s[0]);
        Assert.Contains("lb_hp \"2,112\"", s[0]);
        Assert.Contains("lb_class \"Knight\"", s[1]);
        Assert.DoesNotContain("lb_class \"Warrior\"", s[1]);
        // Slot 0 emptied and slot 3 given hero 4: {-1, 2, 3, 4}.
        Assert.Equal(new[] { -1, 2, 3, 4 }, GameRun.ReadSave(save).team_tower);
        Assert.Contains("Menu_Main", s[2]);
        Assert.Contains("lb_floor \"1\"", s[2]);
        Assert.DoesNotContain("LobbyManager", s[2]);
    }

    [Fact]
    public void EmptyTeamIsRefused()
    {
        string save = MakeSave(100, 1, 2, "5:2:1");
        // After the reset the team is empty, so entering shows a notice and stays on the tower
        // menu.
        string output = Play(save, new[] { "wait 3", "click btn_ok", "click btn_tower", "wait 1", "click btn_team_reset", "click btn_enter", "wait 2", "show" });
        Assert.Contains("NoticePopup", output);
        Assert.Contains("Menu_Tower", output);
        Assert.DoesNotContain("GameManager", output);
        Assert.Equal(new[] { -1, -1, -1, -1 }, GameRun.ReadSave(save).team_tower);
    }

    [Fact]
    public void AutoEnterChargesGemsEachTimeAndStopsWithoutThem()
    {
        // With auto on, exiting the first battle re-enters by itself. After the second exit, gems
        // have gone from 4 to 1, too few for a third entry, so auto turns off with a notice.
        string save = MakeSave(4, 1, 2, "5:2:1");
        List<string> c = new List<string> { "wait 3", "click btn_ok", "click btn_tower", "wait 1", "click btn_auto", "click btn_enter", "wait 2",
            "click btn_pause", "click btn_exit", "wait 4", "show", "click btn_pause", "click btn_exit", "wait 4", "show" };
        string[] s = Shows(Play(save, c));
        Assert.Contains("lb_floor \"1\"", s[0]);   // entered again by itself
        Assert.Contains("Menu_Tower", s[1]);       // 1 gem left: no third entry
        Assert.Contains("tg_auto [toggle off]", s[1]);
        Assert.Contains("NoticePopup", s[1]);
        Assert.Equal(1, (int)GameRun.ReadSave(save).gem);
    }

    [Fact]
    public void FloorBattlesPayGoldAndSlideToTheNextFloor()
    {
        string save = MakeSave(100, 3, 2, "5:2:1", "5:2:4", "5:2:7");
        List<string> c = Enter();
        // s[0] is taken half a second into floor 1 and s[1] five seconds later, on floor 4.
        c.AddRange(new[] { "wait 0.5", "show", "wait 5", "show" });
        string[] s = Shows(Play(save, c));
        Assert.Contains("number_hp\n            lb_number \"2,112\"", s[0]);   // hero totals
        Assert.Contains("lb_damage", s[0]);
        Assert.Contains("lb_gold_reward \"10g\"", s[0]);                      // floor 1 reward
        Assert.Contains("lb_floor \"4\"", s[1]);
        // Gold per floor rises by 2, so floor n pays 10 + 2 × (n − 1).
        Assert.Contains("lb_gold_reward \"14g\"", s[1]);                      // floor 3: 10 + 2 x 2
        // The running total after floors 1 to 3.
        Assert.Contains("lb_number \"36\"", s[1]);                            // 10 + 12 + 14
        Assert.Contains("lb_level \"lv.4\"", s[1]);                           // floor 4's monster
    }

    [Fact]
    public void HundredthFloorPaysAKeyAndFloorAchievementsUnlock()
    {
        string save = MakeSave(100, 4, 8, StrongTeam);
        List<string> c = Enter(7);
        c.AddRange(Climb(205));
        // Exiting banks the run; the remaining commands reach the achievement list on the main
        // menu.
        c.AddRange(new[] { "click btn_pause", "click btn_exit", "wait 3", "click btn_ok", "click btn_back", "wait 2", "click btn_achievement" });
        string output = Play(save, c);
        UserData d = GameRun.ReadSave(save);
        Assert.True(d.best_floor > 100);
        Assert.Equal(2, (int)d.key);
        Assert.Contains(GameRun.Achievements(1, 2), output);   // 10th and 100th floor
    }

    [Fact]
    public void FullMeterOpensBlessingWhoseUpRaisesTheStatAndResumes()
    {
        string save = MakeSave(100, 3, 2, "5:2:1", "5:2:4", "5:2:7");
        List<string> c = Enter();
        // s[0] and s[1] are the speed toggles, 7.5 seconds fills the meter for s[2], taking
        // items_1 resumes the fight for s[3], and s[4] shows the raised stat.
        c.AddRange(new[] { "click btn_game_speed", "show", "click btn_game_speed", "show", "wait 7.5", "show", "click items_1/btn_up", "wait 2", "show", "wait 8", "show" });
        string[] s = Shows(Play(save, c));
        Assert.Contains("lb_game_speed \"X2\"", s[0]);
        // With game_speed 2, the second click wraps back to X1.
        Assert.Contains("lb_game_speed \"X1\"", s[1]);  // the save's top speed is 2
        Assert.Contains("Popup_Bless", s[2]);
        Assert.Contains("lb_bless_point \"+3%\"", s[2]);
        Assert.Contains("lb_final \"354\"", s[2]);
        Assert.DoesNotContain("Popup_Bless", s[3]);
        Assert.Contains("lb_floor \"5\"", s[3]);
        Assert.Contains("lb_bless \"(+3%)\"", s[4]);
        // 354 × 1.03 = 364.62, shown as 364.
        Assert.Contains("lb_final \"364\"", s[4]);       // ATK 354 + 3%
    }

    [Fact]
    public void BlessingHiddenByThePauseOpensAgainAtTheNextFullMeter()
    {
        string save = MakeSave(100, 3, 2, "5:2:1", "5:2:4", "5:2:7");
        List<string> c = Enter();
        // The pause hides the open blessing, and 20 more seconds bring the next full meter, which
        // reopens it on floor 8.
        c.AddRange(new[] { "wait 7.5", "click btn_pause", "click btn_resume", "wait 20", "show" });
        string[] s = Shows(Play(save, c));
        Assert.Contains("Popup_Bless", s[0]);
        Assert.Contains("lb_floor \"8\"", s[0]);
    }

    [Fact]
    public void DefeatRebirthForGemsThenGiveUpBanksTheRun()
    {
        // 15 gems and one Lv.1 hero, run at X8 so that defeat comes quickly.
        string save = MakeSave(15, 1, 8, "1:1:1");
        List<string> c = Enter(7);
        c.AddRange(Climb(25, "items_0"));
        // s[0] is the defeat screen with all 5 rebirths left; a rebirth and a blessing follow, and
        // s[1] shows the hero back at full HP.
        c.AddRange(new[] { "show", "click btn_rebirth", "click items_3/btn_up", "show" });
        c.AddRange(Climb(25, "items_0"));
        // The first rebirth spent 10 gems (15 to 5), so this second one is refused. Giving up
        // shows the result, and closing it returns to the tower menu.
        c.AddRange(new[] { "click btn_rebirth", "wait 0.2", "show", "click NoticePopup/btn_ok", "click btn_giveup", "wait 0.5", "show", "click btn_close", "wait 3", "show" });
        string[] s = Shows(Play(save, c));
        Assert.Contains("lb_rebirth_count \"5 / 5\"", s[0]);
        Assert.Contains("slider_hp [slider 1.00]", s[1].Substring(s[1].IndexOf("hero_team")));  // fights on at full HP
        Assert.Contains("lb_rebirth_count \"4 / 5\"", s[2]);
        Assert.Contains("NoticePopup", s[2]);      // 5 gems left: too few
        Assert.Contains("Popup_Defeat", s[2]);
        Assert.Contains("Popup_TowerResult", s[3]);
        Assert.Contains("Menu_Tower", s[4]);
        UserData d = GameRun.ReadSave(save);
        Assert.Equal(5, (int)d.gem);
        // Each cleared floor killed one monster, so the kill count is one less than the best
        // floor.
        Assert.True(d.best_floor > 1 && d.gold > 1000 && d.stats_monster_count == d.best_floor - 1);
        Assert.Contains($"lb_best_floor \"{(int)d.best_floor}F\"", s[4]);
        Assert.Contains($"lb_floor \"{(int)d.best_floor}F\"", s[3]);
    }

    [Fact]
    public void PauseStopsGameTimeAndExitBanksLikeTheResult()
    {
        string save = MakeSave(100, 3, 2, "5:2:1", "5:2:4", "5:2:7");
        List<string> c = Enter();
        // s[0] and s[1] are 3 paused seconds apart, s[2] comes after resuming, s[3] after the back
        // key, and s[4] is the tower menu after exit.
        c.AddRange(new[] { "wait 2", "click btn_pause", "show", "wait 3", "show", "click btn_resume", "wait 3", "show", "back", "show", "click btn_exit", "wait 3", "show" });
        string[] s = Shows(Play(save, c));
        Assert.Contains("Popup_Pause", s[0]);
        Assert.Equal(s[0], s[1]);                          // nothing moved while paused
        Assert.DoesNotContain("Popup_Pause", s[2]);
        Assert.NotEqual(s[1], s[2]);
        Assert.Contains("Popup_Pause", s[3]);              // the back key pauses too
        Assert.Contains("Menu_Tower", s[4]);
        UserData d = GameRun.ReadSave(save);
        // Exit banks the run like the result screen does: all gold above the starting 1,000 is
        // counted in stats_totalgold.
        Assert.True(d.best_floor >= 3 && d.gold > 1000 && d.stats_totalgold == d.gold - 1000);
        Assert.True(d.mission_list.Count > 0);
    }
}

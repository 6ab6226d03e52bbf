/*
 * Plays the lobby from the first start onward: onboarding, the daily bonus, rate-us, missions,
 * options, profile, ranking consent and the back-button chain. It checks the printed screens,
 * playerprefs.json and playfab.json. Save builds a one-hero save, and an optional setter changes
 * fields before it is written. Play answers the news notice and then splits the output into one
 * string per screen, each ending after the currency bar. Several tests run the same save more than
 * once to check what carries over between starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class LobbyTests
{
    /// <summary>One wizard in the tower; no start-up popup unless set.</summary>
    static string Save(Action<UserData> set = null)
    {
        UserData data = new UserData();
        data.display_name = "Tester";
        data.is_review = true;
        data.daily_get_day = 2;
        // Level 1, one star, index 4, unique 1, in the order HeroTests' save builder uses.
        data.unit_inventory.Add(new Unit(1, 1, 4, 1));
        data.team_tower[0] = 1;
        data.unique_count = 1;
        // Runs after the defaults, so a test can override any of them, including the ones that
        // hold back start-up popups.
        if (set != null) set(data);
        string dir = GameRun.NewSave();
        GameRun.WriteSave(dir, data);
        return dir;
    }

    /// <summary>Plays after the news notice is answered; each `show` (ending with the currency bar) is one screen.</summary>
    static string[] Play(string save, params string[] commands)
    {
        List<string> all = new List<string> { "wait 1", "click NoticePopup/btn_ok" };
        all.AddRange(commands);
        string output = GameRun.Play(save, all.ToArray());
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        // Removing \r keeps ^ and \n aligned. The split point is after a "GemUI" line and all of
        // its two-space-indented lines, at the first line that is not indented, so each piece ends
        // with the currency bar. Whatever follows the last show is a final extra piece.
        return Regex.Split(output.Replace("\r", ""), @"(?m)(?<=^GemUI\n(?:  .*\n)*)(?!  )");
    }

    [Fact]
    public void FirstRunPicksHeroNameAndIntroOnce()
    {
        // An empty folder with no save, which starts the onboarding.
        string save = GameRun.NewSave();
        // Pressing OK with no name is refused. The notice is dismissed, then "Alice" is typed and
        // accepted.
        List<string> c = new List<string> { "wait 2", "back", "show", "click btn_hero_1", "click Popup_SelectHeroName/btn_ok", "show",
            "click NoticePopup/btn_ok", "type input_name Alice", "click Popup_SelectHeroName/btn_ok", "show" };
        for (int i = 0; i < 8; i++) c.Add("click btn_next");
        c.AddRange(new[] { "show", "click btn_next", "show" });
        string[] s = Play(save, c.ToArray());
        Assert.Contains("Popup_SelectHero\n", s[0]);
        Assert.Contains("\"Please enter a name.\"", s[1]);
        Assert.Contains("lb_text \"Wake up brave one.", s[2]);
        Assert.Contains("lb_text \"Here I go!\"", s[3]);
        Assert.DoesNotContain("Popup_", s[4]);
        UserData data = GameRun.ReadSave(save);
        Assert.Equal("Alice", data.display_name);
        // btn_hero_1 gave the single hero, index 4.
        Assert.Equal(4, Assert.Single(data.unit_inventory).index);
        Assert.Equal(data.unit_inventory[0].unique_no, data.team_tower[0]);
        // The next start skips the onboarding and offers the day-1 bonus.
        s = Play(save, "show");
        Assert.DoesNotContain("Popup_Select", s[0]);
        Assert.Contains("Popup_DailyBonus", s[0]);
    }

    [Fact]
    public void StartUpGivesDailyBonusThenRateUsOnce()
    {
        // Day 1 and is_review false let both start-up popups appear.
        string save = Save(d => { d.daily_get_day = 1; d.is_review = false; });
        string[] s = Play(save, "show", "click Popup_DailyBonus/btn_get", "show");
        Assert.Contains("lb_reward \"GOLD x1,000\"", s[0]);
        Assert.Contains("Popup_Reward", s[1]);
        // Joined, because the updated gold label may be on any of the screens.
        Assert.Contains("lb_gold \"2,000\"", string.Join("", s));
        UserData data = GameRun.ReadSave(save);
        Assert.Equal(2000, (long)data.gold);
        // Claiming moves the save to day 2 and records when the bonus was taken.
        Assert.Equal(2, (int)data.daily_get_day);
        Assert.True(data.daily_get_time > 0);

        // The next start offers rate-us, and rating opens the market.
        s = Play(save, "show", "click Popup_RateUs/btn_rate", "show");
        Assert.Contains("Popup_RateUs", s[0]);
        Assert.Contains("[market]", s[1]);
        Assert.True(GameRun.ReadSave(save).is_review);
        // A third start shows no popup.
        Assert.DoesNotContain("Popup_", Play(save, "show")[0]);
    }

    [Fact]
    public void DailyBonusWaitsADayAndItsButtonGoesWhenNoDayIsLeft()
    {
        // Claimed at total_time 1000, now 1100: 100 seconds into a one-day wait leaves 23:58:20,
        // hence the "23:5" prefix.
        string[] s = Play(Save(d => { d.daily_get_day = 3; d.daily_get_time = 1000; d.total_time = 1100; }), "show", "click btn_dailybonus", "show");
        Assert.DoesNotContain("Popup_", s[0]);
        Assert.Contains("lb_day \"DAY 3\"", s[1]);
        Assert.Contains("lb_remain_time \"23:5", s[1]);
        Assert.DoesNotContain("btn_get", s[1]);
        // At day 8 no bonus day is left, so the lobby hides the button.
        Assert.DoesNotContain("btn_dailybonus", Play(Save(d => d.daily_get_day = 8), "show")[0]);
    }

    [Fact]
    public void MissionPopupPaysOnlyAFinishedMission()
    {
        string save = Save(d =>
        {
            // A positive remaining time keeps these missions instead of renewing them.
            d.mssion_remain_time = 5000;
            // Mission 1, defeat 100 monsters, is unfinished. Mission 3 is finished.
            d.mission_list.Add(new Mission(1, 30, 100));
            d.mission_list.Add(new Mission(3, 5, 5));
        });
        string[] s = Play(save, "click btn_mission", "show", "click Mission_0/btn_get", "click Mission_1/btn_get", "show");
        Assert.Contains("lb_title \"Defeat 100 monsters in the tower\"", s[0]);
        // Play here does not reject "error:" lines, so clicking the unfinished mission's missing
        // button is expected to print one.
        Assert.Contains("error: no active 'Mission_0/btn_get'", s[1]);
        Assert.Contains("lb_kind \"KEY\"", s[1]);
        Assert.Contains("go_complete", s[1]);
        UserData data = GameRun.ReadSave(save);
        Assert.Equal(2, (int)data.key);
        Assert.False(data.mission_list[0].is_reward);
        Assert.True(data.mission_list[1].is_reward);
    }

    [Fact]
    public void RunOutMissionsRenewFromTheTableAndCountSummons()
    {
        string save = Save(d =>
        {
            // A remaining time of -1 makes the start-up renew the missions from the table.
            d.mssion_remain_time = -1;
            d.mission_list.Add(new Mission(3, 5, 5) { is_reward = true });
        });
        // One summon, which the renewed mission 3 is expected to count.
        Play(save, "click btn_summon", "wait 1", "click item_1/btn_summon", "wait 3");
        UserData data = GameRun.ReadSave(save);
        Assert.Equal(3, data.mission_list.Count);
        Assert.Equal(1, data.mission_list.Find(m => m.index == 3).count);
        Assert.False(data.mission_list.Find(m => m.index == 3).is_reward);
        // The renewed period is set to more than 80,000.
        Assert.True(data.mssion_remain_time > 80000);
    }

    [Fact]
    public void OptionsAreKeptAndLanguageSwitchesTheText()
    {
        string save = Save();
        // Turns all four toggles off and switches to Japanese. Two back presses close the popups
        // and bring up the quit question in Japanese. After answering no, donate opens the mail.
        string[] s = Play(save, "click btn_option", "click btn_bgm", "click btn_sfx", "click btn_quality", "click btn_vibration", "show",
            "click btn_language", "click btn_Japanese", "back", "back", "show", "click btn_no",
            "click btn_option", "click btn_language", "click btn_donate", "show");
        Assert.Equal(4, Regex.Matches(s[0], "\"OFF\"").Count);
        Assert.Contains("\"[JA] Do you want to quit the game?\"", s[1]);
        Assert.Contains("[mail] [[JA] Idle Tower RPG]", s[2]);
        UserData data = GameRun.ReadSave(save);
        Assert.False(data.is_high_quaility);
        Assert.False(data.is_vibration);
        // BGM, SFX and the language are kept as separate player-prefs keys. Quality and vibration
        // are kept in the user data.
        Dictionary<string, string> prefs = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(save, "playerprefs.json")));
        Assert.Equal("0", prefs["isBGM"]);
        Assert.Equal("0", prefs["isSFX"]);
        Assert.Equal("Japanese", prefs["Locale"]);
    }

    [Fact]
    public void ProfileShowsStatsAndChangesTheName()
    {
        string save = Save(d => { d.best_floor = 42; d.stats_totalgold = 123456; d.stats_monster_count = 789; d.stats_challenge_count = 12; });
        // An empty name is refused, the notice is dismissed, then "Bob" is accepted.
        string[] s = Play(save, "click btn_profile", "show", "click btn_change_name", "type Popup_ChangeName/input_name", "click Popup_ChangeName/btn_ok", "show",
            "click NoticePopup/btn_ok", "type Popup_ChangeName/input_name Bob", "click Popup_ChangeName/btn_ok", "show");
        Assert.Contains("lb_name \"Tester\"", s[0]);
        Assert.Contains("lb_best_floor \"42F\"", s[0]);
        Assert.Contains("lb_total_gold \"123,456\"", s[0]);
        Assert.Contains("lb_monster_count \"789\"", s[0]);
        Assert.Contains("\"Please enter a name.\"", s[1]);
        Assert.Contains("lb_name \"Bob\"", s[2]);
        Assert.Equal("Bob", GameRun.ReadSave(save).display_name);
        // The new name also reaches the PlayFab store that the game writes to playfab.json.
        Assert.Contains("\"DisplayName\": \"Bob\"", File.ReadAllText(Path.Combine(save, "playfab.json")));
    }

    [Fact]
    public void RankingAsksPrivacyConsentOnIos()
    {
        string save = Save(d => d.is_privacy = false);
        // On IPhonePlayer with is_privacy false, ranking first asks for consent. PlayOn returns
        // raw output, so the screens are split by hand.
        string output = GameRun.PlayOn("IPhonePlayer", save, "wait 1", "click NoticePopup/btn_ok", "click btn_rank", "show", "click btn_agree", "wait 1", "show");
        // The last LobbyManager marks the start of the second show's screen.
        int second = output.LastIndexOf("LobbyManager");
        Assert.Contains("Popup_Privacy", output.Substring(0, second));
        Assert.Contains("Menu_Ranking", output.Substring(second));
        Assert.True(GameRun.ReadSave(save).is_privacy);
    }

    [Fact]
    public void BackClosesNewestPopupThenMenuThenAsksToQuit()
    {
        string save = Save(d => { d.gold = 12345; d.video_time = 600; });
        // Back closes the newest popup first, then the hero menu, then asks to quit. The final
        // back and yes answer that question.
        string[] s = Play(save, "click btn_option", "click btn_language", "back", "show", "back", "click btn_hero", "wait 1", "show", "back", "wait 1", "show",
            "back", "show", "click btn_no", "show", "back", "click btn_yes");
        Assert.Contains("lb_gold \"12,345\"", s[0]);
        Assert.Contains("Popup_Option", s[0]);
        Assert.DoesNotContain("Popup_Language", s[0]);
        // The hero menu brings its background; back fades to the main menu and its background.
        Assert.Contains("Menu_Hero", s[1]);
        Assert.Contains("[sprite L_HERO]", s[1]);
        Assert.DoesNotContain("Popup_", s[2]);
        Assert.Contains("Menu_Main", s[2]);
        Assert.Contains("[sprite L_MAIN]", s[2]);
        // Asking to quit schedules notifications.
        Assert.Contains("[notification] in", s[3]);
        Assert.Contains("\"Do you want to quit the game?\"", s[3]);
        // No: the question goes, the game stays, CancelQuit drops the notifications.
        Assert.Contains("[notification] cancel all", s[4]);
        Assert.DoesNotContain("quit the game", s[4]);
        Assert.Contains("Menu_Main", s[4]);
        // The quit question has already recorded a quit time in the save.
        Assert.True(GameRun.ReadSave(save).quit_time > 0);
    }
}

/*
 * Covers the shops, coupons, the VIP package, start-up checks against server title data, and the
 * ranking boards. Most tests write a save, may add title_data.json or playfab.json to the save
 * folder, run a script through GameRun after a starting route, and check the whole output and the
 * save. The last test boots the game inside the test process instead and completes purchases by
 * calling Kiwi_Common directly, so it can see credits that no scripted purchase produces.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ShopTests
{
    /// <summary>One Lv.1 hero in the tower; no start-up popup but the title news.</summary>
    static string Save(Action<UserData> change = null)
    {
        UserData data = new UserData();
        data.display_name = "Tester";
        data.unit_inventory.Add(new Unit(1, 1, 1, 0));
        data.team_tower[0] = 0;
        data.unique_count = 1;
        data.is_review = true;
        data.daily_get_day = 99;
        // total_time 100 falls inside the VIP package's window of 0 to 604800 noted in the VIP
        // test.
        data.total_time = 100;
        if (change != null) change(data);
        string dir = GameRun.NewSave();
        GameRun.WriteSave(dir, data);
        return dir;
    }

    /// <summary>The server's own title data, in the save folder.</summary>
    static void TitleData(string dir, string key, string value)
    {
        // The value is serialized as a JSON string, so JSON text such as the minVersion object
        // arrives as a quoted string and not as a nested object.
        File.WriteAllText(Path.Combine(dir, "title_data.json"), "{\"" + key + "\":" + System.Text.Json.JsonSerializer.Serialize(value) + "}");
    }

    // Too little gold or gems for a summon asks to open that shop.
    static readonly string[] ToGoldShop = { "click btn_ok", "click btn_summon", "wait 1", "click item_1/btn_summon", "click btn_yes" };
    /// <summary>
    /// Both routes end inside the shop popup, so tests can click its items directly.
    /// </summary>
    static readonly string[] ToGemShop = { "click btn_ok", "click btn_summon", "wait 1", "click item_3/btn_summon", "click btn_yes" };

    static string Play(string save, string[] start, params string[] commands)
    {
        // The route runs first, and the output is returned whole, unlike the raid tests' split.
        string output = GameRun.Play(save, start.Concat(commands).ToArray());
        Assert.DoesNotContain("exception", GameRun.LastErrors);
        return output;
    }

    [Fact]
    public void GoldShopSpendsGemsForGoldAndTooFewGemsAskForTheGemShop()
    {
        // With 60 gems, the first Gold_1 purchase takes gold from 0 to 5,500 and gems from 60 to
        // 10. The second finds 10 gems too few, and answering yes opens the gem shop.
        string save = Save(d => { d.gold = 0; d.gem = 60; });
        string output = Play(save, ToGoldShop, "click Gold_1/btn_buy", "show", "click Gold_1/btn_buy", "show", "click btn_yes", "show");
        Assert.Contains("x5,500", output);
        Assert.Contains("Not enough gems.", output);
        Assert.Contains("Popup_GemShop", output);
        Assert.Equal((5500, 10), ((long)GameRun.ReadSave(save).gold, (int)GameRun.ReadSave(save).gem));
    }

    [Fact]
    public void GemShopBuyIsUnpaidCouponShownFreeGoldHidden()
    {
        string save = Save(d => d.gem = 100);
        // The purchase is only logged as unpaid and no gems arrive, so the balance stays at 100.
        string output = Play(save, ToGemShop, "click Gem_1/btn_buy", "click btn_restore", "show", "quit");
        Assert.Contains("[billing] purchase gem_2: unpaid", output);
        Assert.Contains("[billing] restore", output);
        Assert.Contains("btn_coupon", output);
        Assert.DoesNotContain("btn_freegold", output);
        Assert.Equal(100, (int)GameRun.ReadSave(save).gem);
    }

    [Fact]
    public void CouponGivesItsGemsOnceAndRefusesUsedOrUnknownCodes()
    {
        string save = Save(d => d.gem = 100);
        // The first WELCOME100 adds 100 gems and the second is refused as used; after that notice
        // is closed, NOPE is refused as unknown.
        string output = Play(save, ToGemShop, "click btn_coupon", "type input_code WELCOME100", "click Popup_Coupon/btn_ok", "show",
            "click btn_coupon", "type input_code WELCOME100", "click Popup_Coupon/btn_ok", "show", "click NoticePopup/btn_ok",
            "type input_code NOPE", "click Popup_Coupon/btn_ok", "show");
        Assert.Contains("This coupon has already been used.", output);
        Assert.Contains("This coupon code is not valid.", output);
        UserData data = GameRun.ReadSave(save);
        // 100 + 100 = 200 gems, and the code is stored once in coupon_list.
        Assert.Equal((200, "WELCOME100"), ((int)data.gem, string.Join(",", data.coupon_list)));
    }

    [Fact]
    public void VipButtonShowsInsideThePackageTimeAndBuyingAnswersUnpaid()
    {
        // The popup lists 1,000 gems and 100,000 gold. Buying only logs an unpaid purchase and
        // opens no summon popup.
        string output = Play(Save(), new[] { "click btn_ok" }, "click btn_vip", "show", "click Popup_VIPPackage/btn_buy", "show");
        Assert.Contains("lb_gem \"1,000\"\n      lb_gold \"100,000\"", output.Replace("\r", ""));
        Assert.Contains("[billing] purchase vip_package: unpaid", output);
        Assert.DoesNotContain("Popup_Summon", output);
        // PackageTable VIP: StartTime 0, EndTime 604800.
        output = Play(Save(d => { d.total_time = 700000; }), new[] { "click btn_ok" }, "show");
        Assert.DoesNotContain("btn_vip", output);
    }

    [Fact]
    public void UpdateNoticeSendsToTheMarketAndABlankScene()
    {
        string save = Save();
        // The update notice and the [market] line show that the game judged its own version below
        // this minimum.
        TitleData(save, "minVersion", "{\"Android\":101}");
        string output = Play(save, new string[0], "wait 1", "show", "click btn_ok", "wait 1", "show");
        Assert.Contains("A new version is out.", output);
        // No Menu_Main appears after the [market] line, so the game went to a blank scene and not
        // to the lobby.
        Assert.DoesNotContain("Menu_Main", output.Substring(output.IndexOf("[market]")));
    }

    [Fact]
    public void BannedPlayerGetsTheBanNoticeAndNoMenu()
    {
        string save = Save();
        // The local player id X is on the ban list, so boot shows the suspension notice and the
        // market and never reaches the menu.
        TitleData(save, "BanList", "{\"playFabIds\":[\"X\"]}");
        File.WriteAllText(Path.Combine(save, "playfab.json"), "{\"LocalPlayFabId\":\"X\",\"Players\":{}}");
        string output = Play(save, new string[0], "wait 1", "show");
        Assert.Contains("[market]", output);
        Assert.Contains("This account has been suspended.", output);
        Assert.DoesNotContain("Menu_Main", output);
    }

    [Fact]
    public void ServerTimeCatchesTheTimersUpAndTitleNewsIsShown()
    {
        // The clock 25 h past the saved server time: the daily bonus (every 24 h) is due.
        string save = Save(d => { d.daily_get_day = 2; d.daily_get_time = 100; d.server_time = new TimeSpan(DateTime.UtcNow.Ticks).TotalSeconds - 90000; });
        // Title news shows first, and the daily bonus popup follows after OK.
        string output = Play(save, new string[0], "show", "click btn_ok", "wait 1", "show", "quit");
        Assert.Contains("Welcome to the tower!", output); // title news
        Assert.Contains("Popup_DailyBonus", output);
        UserData data = GameRun.ReadSave(save);
        // The 90,000 seconds since the saved server time are added to total_time: 100 + 90,000 =
        // 90,100, with room for the run itself.
        Assert.InRange(data.total_time, 90100, 90200);
        // The mission timer is counted down by the same 90,000 seconds, landing near -90,000.
        Assert.InRange(data.mssion_remain_time, -91000, -89000);
    }

    [Fact]
    public void RankingListsEachBoardFromTheServerStatistics()
    {
        string save = Save();
        // A is the local player with TopFloor 12 and TopBoss 3; B has only TopFloor 40 and
        // TopBossDamage 9000.
        File.WriteAllText(Path.Combine(save, "playfab.json"), "{\"LocalPlayFabId\":\"A\",\"Players\":{" +
            "\"A\":{\"DisplayName\":\"Tester\",\"Statistics\":{\"TopFloor\":12,\"TopBoss\":3}}," +
            "\"B\":{\"DisplayName\":\"Rival\",\"Statistics\":{\"TopFloor\":40,\"TopBossDamage\":9000}}}}");
        string output = Play(save, new[] { "click btn_ok" }, "click btn_rank", "wait 1", "show", "click tg_top_boss", "wait 0.2", "show", "click tg_top_boss_damage", "wait 0.2", "show");
        // Collapsing whitespace puts each screen on one line, and splitting at Menu_Ranking makes
        // tabs[1] the floor board, tabs[2] the top boss board and tabs[3] the damage board.
        string[] tabs = System.Text.RegularExpressions.Regex.Replace(output, "\\s+", " ").Split("Menu_Ranking");
        // The board sorts by score, highest first: Rival with 40, then Tester with 12.
        Assert.Contains("rank_top_floor pool Rank_0 lb_rank \"1\" lb_name \"Rival\" lb_score \"40\" Rank_1 lb_rank \"2\" lb_name \"Tester\" lb_score \"12\" EffectManager", tabs[1]);
        // Each of these boards has one row, the only player holding that statistic.
        Assert.Contains("root [shown] rank_top_boss pool Rank_0 lb_rank \"1\" lb_name \"Tester\" lb_score \"3\" EffectManager", tabs[2]);
        Assert.Contains("rank_top_boss_damage pool Rank_0 lb_rank \"1\" lb_name \"Rival\" lb_score \"9,000\" EffectManager", tabs[3]);
    }

    /// <summary>
    /// The ONE in-process test of the whole test project (engine and game statics are per process): a purchase is
    /// completed only by a test's own call on the billing stand-in.
    /// </summary>
    [Fact]
    public void CompletedPurchasesCreditGemsAndTheVipPackageChain()
    {
        string save = Save(d => { d.gem = 100; d.gold = 1000; d.game_speed = 5; });
        // GAME_SAVE_DIR points the in-process game at this save folder.
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save);
        StringWriter screen = new StringWriter();
        // Screens printed by show go to this writer, which the later asserts read.
        Player.Boot(screen);
        Player.Execute("click btn_ok");
        UserData user = UserData.Instance;
        // The unknown SKU credits nothing, since the total below is 100 plus gem_3's 1,200.
        Kiwi_Common.Instance.CompletePurchase("unknown_sku");
        Kiwi_Common.Instance.CompletePurchase("gem_3");
        Player.Execute("show");
        Assert.Contains("x1,200", screen.ToString());
        // game_speed is only raised (GEM_3 gives 4); ads go off.
        Assert.Equal((1300, 5, false), ((int)user.gem, (int)user.game_speed, user.is_banner));
        Player.Execute("wait 0.1");
        // The wait lets the reward popup open before it is closed.
        Player.Execute("click Popup_Reward/btn_close");

        Kiwi_Common.Instance.CompletePurchase("vip_package");
        // The package adds 1,000 gems (1,300 to 2,300) and 100,000 gold (1,000 to 101,000), and
        // raises game_speed to 7.
        Assert.Equal((2300, 101000L, 7), ((int)user.gem, (long)user.gold, (int)user.game_speed));
        // The save held one hero, so unit_inventory[1] came from the package and went into the
        // second tower slot.
        Assert.Equal(user.unit_inventory[1].unique_no, user.team_tower[1]);
        foreach (string step in new[] { "Popup_Summon", "x1,000", "x100,000" })
        {
            Assert.DoesNotContain("error:", screen.ToString());
            // Clearing the writer keeps each check to the latest screens.
            screen.GetStringBuilder().Clear();
            // The steps expect the popups in order (summon, then the gem reward, then the gold
            // reward), and btn_vip stays hidden at each one.
            Player.Execute("wait 1");
            Player.Execute("show");
            Assert.Contains(step, screen.ToString());
            Assert.DoesNotContain("btn_vip", screen.ToString());
            Player.Execute(step == "Popup_Summon" ? "click Popup_Summon/btn_close" : "click Popup_Reward/btn_close");
        }
        Assert.DoesNotContain("error:", screen.ToString());
        // The save on disk holds 2,300 too, so the credits were written out.
        Assert.Equal(2300, (int)GameRun.ReadSave(save).gem);
    }
}

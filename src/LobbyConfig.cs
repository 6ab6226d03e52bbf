/*
 * Static lobby settings, plus checks that read UserData to decide whether the daily bonus,
 * missions and shop video are available. Init must run after CSVData is loaded, and it leaves
 * is_auto_enter, auto_cost_gem and prev_menu unchanged.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class LobbyConfig
{
    public static ObscuredInt mod_count = 0;
    public static ObscuredFloat shop_video_time = 120;
    public static string music_name = "Lobby";

    public static bool is_auto_enter = false;
    public static ObscuredInt auto_cost_gem = 3;

    public static LobbyManager.MENU_LIST prev_menu = LobbyManager.MENU_LIST.Menu_Main;

    static int daily_final_day = 1;

    public static void Init()
    {
        mod_count = 0;
        shop_video_time = 120;
        music_name = "Lobby";

        // Takes the Index of the last daily bonus row as the final claimable day, so the list
        // needs at least one row.
        daily_final_day = (int)CSVData.DailyBonusList[CSVData.DailyBonusList.Count -1].Index;
    }

    public static bool IsActiveDailyBonus()
    {
        int remainSec = 86400;

        if ((int)UserData.Instance.daily_get_day == 1)
            remainSec = 0;

        // Example: with daily_get_day 2 and 90000 seconds elapsed, 86400 - 90000 = -3600, so the
        // bonus is active if the final day is at least 2. Day 1 has no wait.
        double time = remainSec - (UserData.Instance.total_time - UserData.Instance.daily_get_time);

        if (time <= 0 && daily_final_day >= (int)UserData.Instance.daily_get_day)
            return true;


        return false;
    }


    public static bool IsActiveMission()
    {
        Mission mission = UserData.Instance.mission_list.Find(x => {
            return !x.is_reward;
        });

        // True when no mission is left unrewarded, which includes an empty list.
        return mission == null;
    }

    public static bool IsAvailVideo()
    {
        return UserData.Instance.video_time <= 0;
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using JsonFx.Json;

/// <summary>
/// The player's save. The whole object is written as JSON under KiwiDefines.SaveKey; team and
/// equipment slots hold a unique_no, or -1 when empty.
/// </summary>
public class UserData
{
    static UserData instance = null;
    public static UserData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserData();
            }
            return instance;
        }
    }

    public int save_version;
    // Last number handed out by GetUniqueNo; heroes and equipment share it.
    public int unique_count;
    public string display_name;

    public ObscuredLong gold;
    public ObscuredInt gem;
    public ObscuredInt key;
    public ObscuredInt best_floor;
    public ObscuredInt game_speed;

    public ObscuredInt raid_index;
    public ObscuredLong raid_hp;

    public ObscuredInt daily_get_day;
    public double daily_get_time;

    public double total_time;
    public double server_time;
    public double quit_time;
    public float play_time;
    public float interstitial_time;
    public float mssion_remain_time;
    public float video_time;
    public float raid_remain_time;

    public ObscuredInt stats_challenge_count;
    public ObscuredLong stats_totalgold;
    public ObscuredInt stats_monster_count;

    public int unit_bag;
    public int equipment_bag;

    public List<Unit> unit_inventory;
    public List<Equip> equip_inventory;
    // One unique_no per EquipmentsTable.KIND, in KIND order.
    public List<int> equip_list;
    public List<int> team_tower;
    public List<int> team_raid;
    public List<int> unique_no_new;
    public List<int> card_list;
    public List<Mission> mission_list;
    public List<string> purchase_list;
    public List<string> coupon_list;

    public bool is_high_quaility;
    public bool is_free_summon;
    public bool is_vibration;
    public bool is_review;
    public bool is_privacy;
    public bool is_banner;
    public bool is_interstitial;
    public bool is_ban;

    /// <summary>
    /// A new player's save; a loaded JSON then sets the fields it holds.
    /// </summary>
    public UserData()
    {
        Init();
    }

    /// <summary>
    /// A new player's save.
    /// </summary>
    public void Init()
    {
        save_version = 0;
        unique_count = 0;
        display_name = string.Empty;

        gold = 1000;
        gem = 100;
        key = 1;
        best_floor = 0;
        game_speed = 2;

        raid_index = 1;
        raid_hp = 0;

        daily_get_day = 1;
        daily_get_time = 0;

        total_time = 0;
        server_time = 0;
        quit_time = 0;
        play_time = 0;
        interstitial_time = 0;
        mssion_remain_time = 0;
        video_time = 0;
        raid_remain_time = 0;

        stats_challenge_count = 0;
        stats_totalgold = 0;
        stats_monster_count = 0;

        unit_bag = 30;
        equipment_bag = 30;

        unit_inventory = new List<Unit>();
        equip_inventory = new List<Equip>();

        equip_list = new List<int>();
        for (int i = 0; i < Enum.GetValues(typeof(EquipmentsTable.KIND)).Length; i++)
            equip_list.Add(-1);

        team_tower = new List<int>();
        for (int i = 0; i < UnitCenter.tower_max; i++)
            team_tower.Add(-1);

        team_raid = new List<int>();
        for (int i = 0; i < UnitCenter.raid_max; i++)
            team_raid.Add(-1);

        unique_no_new = new List<int>();
        card_list = new List<int>();
        mission_list = new List<Mission>();
        purchase_list = new List<string>();
        coupon_list = new List<string>();

        is_high_quaility = true;
        // false: the one free summon has not been used yet (LobbyMenu_Summon sets it when used).
        is_free_summon = false;
        is_vibration = true;
        is_review = false;
        is_privacy = false;
        is_banner = true;
        is_interstitial = true;
        is_ban = false;
    }

    /// <summary>
    /// Reads the local save into this object; with nothing saved the current values stay.
    /// </summary>
    public void Load()
    {
        string json = ObscuredPrefs.GetString(KiwiDefines.SaveKey);
        if (string.IsNullOrEmpty(json))
            return;

        UserData data = JsonReader.Deserialize<UserData>(json);

        // Copied field by field, so UserData.Instance stays the same object.
        foreach (FieldInfo field in typeof(UserData).GetFields(BindingFlags.Public | BindingFlags.Instance))
            field.SetValue(this, field.GetValue(data));
    }

    /// <summary>
    /// Writes the save; is_server also sends it to the PlayFab user data.
    /// </summary>
    public void Save(string reason, bool is_server = false)
    {
        save_version++;

        string json = JsonWriter.Serialize(this);
        ObscuredPrefs.SetString(KiwiDefines.SaveKey, json);
        PlayerPrefs.Save();

        if (is_server)
            PlayFabBase.Instance.RequestUpdateUserData(KiwiDefines.SaveKey, json);
    }

    /// <summary>
    /// Keeps a save downloaded from the server (JSON of a UserData) as the local save and loads it.
    /// </summary>
    public void Save(string data, string reason)
    {
        ObscuredPrefs.SetString(KiwiDefines.SaveKey, data);
        PlayerPrefs.Save();

        Load();
    }

    /// <summary>
    /// 1, 2, 3, ... over the life of the save; kept by the next Save.
    /// </summary>
    public int GetUniqueNo()
    {
        unique_count++;
        return unique_count;
    }

    /// <summary>
    /// Credits the gold, gems or keys a reward gives.
    /// </summary>
    public void AddReward(Reward reward)
    {
        switch (reward.kind)
        {
            case Reward.KIND.GOLD:
                gold += reward.reward_count;
                break;
            case Reward.KIND.GEM:
                gem += reward.reward_count;
                break;
            case Reward.KIND.KEY:
                key += reward.reward_count;
                break;
        }
    }

    public void UploadScore(string leaderboard, int score)
    {
        PlayFabBase.Instance.RequestUpdatePlayerStatistics(new PlayFabPlayerStatistics(PlayFabBase.Instance.PlayFabId, leaderboard, score));
    }
}

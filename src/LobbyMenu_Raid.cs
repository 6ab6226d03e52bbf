/*
 * Drives the lobby raid screen and its team of raid heroes. Start wires the buttons and asks
 * PlayFab for TopBoss leaderboard data; either response redraws the top-player labels. Opening
 * hides the root for half a second, then fills the team slots, the leaderboard labels and the boss
 * panel from the raid table row that matches the player's raid index. Slot edits go through
 * UnitCenter's RAID team, with select_slot carrying the clicked slot into the formation popup's
 * callback, and every edit redraws through UpdateSlot. ClickRaid checks team size, bag room and
 * keys, then spends keys, starts the raid timer if needed, saves and fades into the raid scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyMenu_Raid : MenuBase
{
    public GameObject root;

    public GameObject btn_back;

    public GameObject btn_raid;
    public GameObject btn_raid_reset;
    public GameObject btn_team_reset;
    public UILabel lb_raid_key;
    public UILabel lb_remain_time;

    public UILabel lb_team_count;

    public UnitUI boss_ui;
    public StatsUI boss_stats_ui;
    public StatsUI team_stats_ui;
    public UISlider slider_raid_hp;
    public UILabel lb_raid_hp;
    public UILabel lb_raid_stage;
    public UI2DSprite icon_chest;
    public UILabel lb_reward_text;
    public UILabel lb_topplayer_name;
    public UILabel lb_topplayer_score;

    /// <summary>
    /// Slot clicked most recently. EquipSlot and RemoveSlot both write to its slot_num, so it must
    /// be set before either of them runs.
    /// </summary>
    private UnitSlot select_slot;
    public List<UnitSlot> slots;

    // ------------------------------------------
    private UnitData boss_data;
    /// <summary>
    /// Row of CSVData.RaidList for the current raid index, set by SetUI. ClickRaid does nothing
    /// while it is still null, which is the case until the delayed open has finished.
    /// </summary>
    private RaidTable raid_table;

    // ------------------------------------------
    private void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;
        UIEventListener.Get(btn_raid).onClick = ClickRaid;
        UIEventListener.Get(btn_raid_reset).onClick = ClickRaidReset;
        UIEventListener.Get(btn_team_reset).onClick = ClickTeamReset;

        // Either leaderboard response calls UpdateUI, which reads the cached boards in
        // PlayFabCenter rather than the response itself.
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetLeaderBoard, UpdateUI);
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetLeaderBoardAround, UpdateUI);

        // Asks for the first 100 TopBoss entries, starting at position 0, and then for the entries
        // around the player.
        PlayFabBase.Instance.RequestGetLeaderboard(KiwiDefines.LEADER_BOARD.TopBoss.ToString(), 0, 100);
        PlayFabBase.Instance.RequestGetLeaderboardAroundPlayer(KiwiDefines.LEADER_BOARD.TopBoss.ToString(), 1);
    }

    private void ClickTeamReset(GameObject go)
    {
        // Reinitialises the RAID team through UnitCenter. UpdateSlot then redraws the slots, the
        // team stats and the count label.
        UnitCenter.InitHeroSlot(UnitCenter.TEAM_KIND.RAID);
        UpdateSlot();
    }

    private void ClickRaidReset(GameObject go)
    {
        // 팝업을 띄우자.
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_RaidReset);
        // The popup is fetched after the open broadcast. Its ActionReset runs ResetRaid, which
        // re-runs SetUI so the boss panel shows the new raid state.
        PopupRaidReset popup = (PopupRaidReset)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_RaidReset);
        popup.ActionReset = ResetRaid;
    }

    private void ResetRaid()
    {
        SetUI();
    }

    private void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_RAID);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);

        // 첫 프레임은 쉬어가자,
        root.SetActive(false);
        // Slots, labels and the boss panel are filled only after this delay, when the coroutine
        // shows the root again.
        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);
        root.SetActive(true);

        UpdateSlot();
        UpdateUI();

        // 내용 업데이트
        SetUI();
    }

    void UpdateUI()
    {
        // Only the Friend-kind TopBoss board is read. Its first entry is shown as the top player,
        // with its StatValue as "L.n". A missing or empty board shows dashes in both labels.
        var board = PlayFabCenter.leaderboards.Find(a => a.kind == LeaderBoardEntryData.KIND.Friend && a.StatisticName == KiwiDefines.LEADER_BOARD.TopBoss.ToString());
        if (board != null && board.list.Count > 0)
        {
            lb_topplayer_name.text = board.list[0].DisplayName;
            lb_topplayer_score.text = string.Format("L.{0}", board.list[0].StatValue);
        }
        else
        {
            lb_topplayer_name.text = "-";
            lb_topplayer_score.text = "-";
        }
    }

    private void UpdateSlot()
    {
        // Every redraw reassigns each slot's index and callbacks, and loads the slot's unit from
        // GetHeroSlot(RAID, i).
        for (int i = 0; i < slots.Count; ++i)
        {
            slots[i].SetSlotIndex(i);

            slots[i].ActionEquip = EquipTeam;
            slots[i].ActionRemove = RemoveTeam;

            slots[i].SetSlotUnit(UnitCenter.GetHeroSlot(UnitCenter.TEAM_KIND.RAID, i));
        }

        // 편성 스텟
        team_stats_ui.SetUnit(UnitCenter.GetHeroTeamTotal(UnitCenter.GetHeroTeamBase(UserData.Instance.team_raid)));

        // 편성 개수
        lb_team_count.text = string.Format("{0} / {1}", UnitCenter.GetTeamSlotCount(UnitCenter.TEAM_KIND.RAID), UnitCenter.raid_max);
    }

    private void EquipTeam(UnitSlot slot)
    {
        select_slot = slot;

        PopupTeamFormation popup = (PopupTeamFormation)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_TeamFormation);
        // The popup is set to the RAID team and given the unit now in this slot. Its selection
        // comes back through EquipSlot as a unique number.
        popup.SetKind(PopupTeamFormation.KIND.TEAM_RAID, UnitCenter.GetHeroSlot(UnitCenter.TEAM_KIND.RAID, slot.slot_num));
        popup.ActionSelect = EquipSlot;

        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_TeamFormation);
    }

    private void RemoveTeam(UnitSlot slot)
    {
        select_slot = slot;
        // RemoveSlot writes to select_slot.slot_num rather than to its parameter, so select_slot
        // is assigned first.
        RemoveSlot(slot.slot_num);
    }

    public void EquipSlot(int unique_no)
    {
        UnitCenter.SetHeroSlot(UnitCenter.TEAM_KIND.RAID, select_slot.slot_num, unique_no);

        UpdateSlot();
    }

    public void RemoveSlot(int slot_num)
    {
        // Stores -1 in place of a unit's unique number for this slot, then redraws.
        UnitCenter.SetHeroSlot(UnitCenter.TEAM_KIND.RAID, select_slot.slot_num, -1);

        UpdateSlot();
    }

    void Update()
    {
        // 남은 시간
        UpdateRemainTime();
    }

    void UpdateRemainTime()
    {
        // When the remaining time is zero or less, the label shows "00:00" and GetRemainTime is
        // not called.
        if (UserData.Instance.raid_remain_time <= 0)
        {
            lb_remain_time.text = "00:00";
            return;
        }
        TimeSpan s = Defines.GetRemainTime(UserData.Instance.raid_remain_time);

        // Hours are shown only when there is at least one. For example, 1 h 5 min 3 s gives
        // "01:05:03" and 4 min 9 s gives "04:09". TimeSpan.Hours holds only the hours part,
        // without days.
        if (s.Hours > 0)
            lb_remain_time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", s.Hours, s.Minutes, s.Seconds);
        else
            lb_remain_time.text = string.Format("{0:D2}:{1:D2}", s.Minutes, s.Seconds);
    }

    /// <summary>
    /// Maps grades 1 to 5 to C, B, A, S and SS. Any other value, including 0, falls back to "C".
    /// </summary>
    string IntToGrade(int i)
    {
        if (i == 1)
            return "C";

        if (i == 2)
            return "B";

        if (i == 3)
            return "A";

        if (i == 4)
            return "S";

        if (i == 5)
            return "SS";

        return "C";
    }

    void SetUI()
    {        
        // 현재 스테이지 / 공략 수치표
        raid_table = CSVData.RaidList.Find(a => a.Index == UserData.Instance.raid_index);
        // The key cost is shown as "x" followed by the table's Key, for example "x3".
        lb_raid_key.text = string.Format("x{0}", raid_table.Key);

        string grade_str = string.Empty;
        // Equal minimum and maximum grades show one grade; otherwise a range is shown, so minimum
        // 2 and maximum 4 give "B~A".
        if( raid_table.Reward_Grade_Min == raid_table.Reward_Grade_Max)
        {
            grade_str = IntToGrade(raid_table.Reward_Grade_Max);
        }
        else
        {
            grade_str = string.Format("{0}~{1}", IntToGrade(raid_table.Reward_Grade_Min), IntToGrade(raid_table.Reward_Grade_Max));
        }
        lb_reward_text.text = string.Format("{0} {1}\n{2}G", KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Main_Equipments), grade_str, Defines.ReplacePrice(raid_table.Reward_Gold));

        lb_raid_stage.text = string.Format("BOSS L. {0}", UserData.Instance.raid_index);

        boss_data = RaidConfig.GetBoss();

        // The chest sprite follows the highest reward grade, so grade 3 loads
        // "Images/Common/chest_3".
        icon_chest.sprite2D = Resources.Load<Sprite>(string.Format("Images/Common/chest_{0}", (int)raid_table.Reward_Grade_Max));

        // A stored boss HP of zero or less is refilled to the boss's full hp before it is
        // displayed.
        if (UserData.Instance.raid_hp <= 0)
            UserData.Instance.raid_hp = boss_data.hp;
        
        boss_ui.SetUnit(boss_data, false, true, true, false);           

        // With no running timer, the boss stats are cleared, the bar is full, the HP text is
        // masked and the stored HP is reset to full. While the timer runs, the bar shows the
        // stored ratio, so 2500 of 10000 gives 0.25.
        if (UserData.Instance.raid_remain_time <= 0)
        {
            boss_stats_ui.SetUnit(null);
            slider_raid_hp.value = 1.0f;
            lb_raid_hp.text = "????? / ?????";
            UserData.Instance.raid_hp = boss_data.hp;
        }
        else
        {
            boss_stats_ui.SetUnit(boss_data);
            slider_raid_hp.value = UserData.Instance.raid_hp / (float)boss_data.hp;
            lb_raid_hp.text = string.Format("{0} / {1}", Defines.ReplacePrice(UserData.Instance.raid_hp), Defines.ReplacePrice(boss_data.hp));
        }
    }

    private void ClickRaid(GameObject go)
    {
        if (raid_table == null)
            return;
        
        // At least four RAID slots must be filled; three or fewer only shows a notice.
        if (UnitCenter.GetTeamSlotCount(UnitCenter.TEAM_KIND.RAID) <= 3)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Raid_WantHero);
            return;
        }

        // Entry is blocked once the equipment inventory has reached the bag size. Answering Yes
        // opens the Equipments menu.
        if (UserData.Instance.equipment_bag <= UserData.Instance.equip_inventory.Count)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_Summon_WantBag).YesFunction = GoHeroInventory;
            return;
        }

        // Keys are checked before they are spent. This popup has no Yes action attached.
        if (UserData.Instance.key < raid_table.Key)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_Raid_LowKey);
            return;
        }
        UserData.Instance.key -= (int)raid_table.Key;
        
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.EnterTower);
        KiwiDefines.StopMusic(0.2f);
        
        // When the fade ends, FadeFinish records the raid menu as the previous menu and loads the
        // raid scene.
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.5f);
        Kiwi_ScreenFader.Instance.ActionFinish = FadeFinish;

        // 타이머가 꺼져 있으면 전투를 시작할 때 작동시킨다.
        if (UserData.Instance.raid_remain_time <= 0)
            UserData.Instance.raid_remain_time = RaidConfig.chance_time;

        // Saves the key deduction and any newly started timer before the scene changes.
        UserData.Instance.Save("TryBoss", true);
    }

    void GoHeroInventory(object obj)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Equipments);
    }

    private void FadeFinish()
    {
        LobbyConfig.prev_menu = LobbyManager.MENU_LIST.Menu_Raid;
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneRaid);
    }
}

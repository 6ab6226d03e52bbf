using UnityEngine;
using System.Collections;

/// <summary>
/// Lobby tower screen: edits the TOWER team, shows its stats and the best floor, and enters the
/// tower scene. With auto-enter on, coming back from a run enters again by itself, for
/// LobbyConfig.auto_cost_gem gems each time.
/// </summary>
public class LobbyMenu_Tower : MenuBase
{
    public GameObject root;

    public GameObject btn_back;

    public GameObject btn_enter;
    public GameObject btn_team_reset;
    public GameObject btn_auto;
    public UIToggle tg_auto;
    public UILabel lb_auto_cost;

    public UILabel lb_best_floor;

    public StatsUI team_stats_ui;

    private UnitSlot select_slot;
    public UnitSlot[] slots;

    // ------------------------------------------
    private void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;
        UIEventListener.Get(btn_enter).onClick = ClickEnter;
        UIEventListener.Get(btn_team_reset).onClick = ClickTeamReset;
        UIEventListener.Get(btn_auto).onClick = ClickAuto;
    }

    private void ClickTeamReset(GameObject go)
    {
        UnitCenter.InitHeroSlot(UnitCenter.TEAM_KIND.TOWER);
        UpdateSlot();
    }

    private void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_TOWER);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);

        // The menu reopens by itself (LobbyManager, prev_menu) only when coming back from a run;
        // prev_menu is cleared so a later visit from the main menu does not enter automatically.
        bool is_return = LobbyConfig.prev_menu == LobbyManager.MENU_LIST.Menu_Tower;
        LobbyConfig.prev_menu = LobbyManager.MENU_LIST.Menu_Main;

        root.SetActive(false);
        StartCoroutine(IE_OpenScreen(0.5f, is_return));
    }

    IEnumerator IE_OpenScreen(float sec, bool is_return)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);
        root.SetActive(true);

        UpdateSlot();
        UpdateUI();

        if (is_return && LobbyConfig.is_auto_enter)
        {
            // A moment to turn auto-enter off before the next run starts.
            yield return new WaitForSeconds(1f);

            if (LobbyConfig.is_auto_enter)
                AutoEnter();
        }
    }

    void UpdateUI()
    {
        lb_best_floor.text = string.Format("{0}F", (int)UserData.Instance.best_floor);

        tg_auto.value = LobbyConfig.is_auto_enter;
        lb_auto_cost.text = string.Format("x{0}", (int)LobbyConfig.auto_cost_gem);
    }

    private void UpdateSlot()
    {
        for (int i = 0; i < slots.Length; ++i)
        {
            slots[i].SetSlotIndex(i);

            slots[i].ActionEquip = EquipTeam;
            slots[i].ActionRemove = RemoveTeam;

            slots[i].SetSlotUnit(UnitCenter.GetHeroSlot(UnitCenter.TEAM_KIND.TOWER, i));
        }

        UnitData unit = UnitCenter.GetHeroTeamTotal(UnitCenter.GetHeroTeamBase(UserData.Instance.team_tower));
        team_stats_ui.SetUnit(unit);
    }

    private void EquipTeam(UnitSlot slot)
    {
        select_slot = slot;

        PopupTeamFormation popup = (PopupTeamFormation)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_TeamFormation);
        UnitData unit = UnitCenter.GetHeroSlot(UnitCenter.TEAM_KIND.TOWER, slot.slot_num);
        popup.SetKind(PopupTeamFormation.KIND.TEAM_TOWER, unit);
        popup.ActionSelect = EquipSlot;

        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_TeamFormation);
    }

    private void RemoveTeam(UnitSlot slot)
    {
        UnitCenter.SetHeroSlot(UnitCenter.TEAM_KIND.TOWER, slot.slot_num, -1);

        UpdateSlot();
    }

    /// <summary>
    /// select_slot is set by EquipTeam before the popup opens.
    /// </summary>
    public void EquipSlot(int unique_no)
    {
        UnitCenter.SetHeroSlot(UnitCenter.TEAM_KIND.TOWER, select_slot.slot_num, unique_no);

        UpdateSlot();
    }

    /// <summary>
    /// Turning auto-enter on needs the gems for one automatic entry; turning it off is free.
    /// </summary>
    private void ClickAuto(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);

        if (!LobbyConfig.is_auto_enter && UserData.Instance.gem < LobbyConfig.auto_cost_gem)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = GoGemShop;
            return;
        }

        LobbyConfig.is_auto_enter = !LobbyConfig.is_auto_enter;
        UpdateUI();
    }

    private void ClickEnter(GameObject go)
    {
        if (!CheckTeam())
            return;

        Enter();
    }

    bool CheckTeam()
    {
        if (UnitCenter.GetTeamSlotCount(UnitCenter.TEAM_KIND.TOWER) <= 0)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Tower_SelectFirst);
            return false;
        }
        return true;
    }

    /// <summary>
    /// An automatic entry that cannot be made (no team, too few gems) turns auto-enter off.
    /// </summary>
    void AutoEnter()
    {
        if (!CheckTeam())
        {
            LobbyConfig.is_auto_enter = false;
            UpdateUI();
            return;
        }

        if (UserData.Instance.gem < LobbyConfig.auto_cost_gem)
        {
            LobbyConfig.is_auto_enter = false;
            UpdateUI();
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = GoGemShop;
            return;
        }

        UserData.Instance.gem -= LobbyConfig.auto_cost_gem;
        EventManager.Broadcast(GemUI.EVENT.UPDATE);
        UserData.Instance.Save("AutoEnterTower", true);

        Enter();
    }

    void Enter()
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.EnterTower);
        KiwiDefines.StopMusic(0.2f);

        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.5f);
        Kiwi_ScreenFader.Instance.ActionFinish = FadeFinish;
    }

    void GoGemShop(object obj)
    {
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GemShop);
    }

    private void FadeFinish()
    {
        // Recorded so the lobby comes back to this menu after the run.
        LobbyConfig.prev_menu = LobbyManager.MENU_LIST.Menu_Tower;
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneGame);
    }
}

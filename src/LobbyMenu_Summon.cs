/*
 * Runs the summon screen, with three shop items built from summon table rows 1 to 3 and a one-time
 * free pull. A paid pull checks bag room, then the gem or gold cost, deducts it and passes the row
 * to OnSummon. The free pull goes through the same OnSummon with row 1, guarded by is_free_summon.
 * OnSummon makes and stores the units, reports the mission, saves and shows PopupSummon. Closing
 * the popup restores the store screen and the bag count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyMenu_Summon : MenuBase
{
    public GameObject btn_back;
    public GameObject btn_free;

    public SummonListItem item_1;
    public SummonListItem item_2;
    public SummonListItem item_3;
    public GameObject screen_store;

    public GameObject btn_upgradebag;

    public UILabel lb_equip_count;

    private SummonTable summon_table;
    /// <summary>
    /// Reused for each summon: it is cleared at the start of OnSummon and then passed to the popup.
    /// </summary>
    private List<UnitData> pick_units = new List<UnitData>();
    private UnitData pick_unit;
    
    private void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;
        UIEventListener.Get(btn_free).onClick = ClickFree;
        UIEventListener.Get(btn_upgradebag).onClick = ClickUpgradeBag;

        SetItem();
    }

    private void ClickFree(GameObject go)
    {
        SummonTable table = CSVData.SummonList.Find(a => a.Index == 1);
        // A bag without room for the pull keeps the free pull and its button, as ClickSummon keeps
        // the cost.
        if (table != null && UserData.Instance.unit_bag - UserData.Instance.unit_inventory.Count < table.Count)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_Summon_WantBag).YesFunction = GoHeroInventory;
            return;
        }

        // The button is hidden before the flag check, so a click after the free pull is used only
        // hides it.
        btn_free.SetActive(false);

        if (UserData.Instance.is_free_summon)
            return;

        // The flag is set before OnSummon runs, so the free pull is marked used once this point is
        // reached.
        UserData.Instance.is_free_summon = true;

        OnSummon(table);
    }

    private void ClickUpgradeBag(GameObject go)
    {
        PopupUpgradeBag.kind = PopupUpgradeBag.KIND.HERO;
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        PopupUpgradeBag popup = (PopupUpgradeBag)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        popup.ActionExtend = UpdateBag;
    }

    private void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_SUMMON);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);

        // The free button is visible only while the free pull is unused.
        btn_free.SetActive(!UserData.Instance.is_free_summon);
        
        UpdateBag();

        screen_store.SetActive(false);

        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);

        screen_store.SetActive(true);
    }

    private void SetItem()
    {
        // With an empty list, the items get neither data nor callbacks. An index that has no row
        // passes null to SetItem.
        if (CSVData.SummonList.Count == 0)
            return;        

        item_1.SetItem(CSVData.SummonList.Find(a => a.Index == 1));
        item_2.SetItem(CSVData.SummonList.Find(a => a.Index == 2));
        item_3.SetItem(CSVData.SummonList.Find(a => a.Index == 3));

        item_1.ActionSummon = ClickSummon;
        item_2.ActionSummon = ClickSummon;
        item_3.ActionSummon = ClickSummon;
    }

    private void UpdateBag()
    {
        // Shows units held over bag size, for example "12 / 30".
        lb_equip_count.text = string.Format("{0} / {1}", UserData.Instance.unit_inventory.Count, UserData.Instance.unit_bag);
    }

    void GoHeroInventory(object obj)
    {
        // On the no-room popup, a Yes answer opens the bag upgrade popup.
        ClickUpgradeBag(null);
    }

    void OpenGemStore(object obj)
    {
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GemShop);
    }

    void OpenGoldStore(object obj)
    {
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GoldShop);

    }

    private void ClickSummon(SummonTable table)
    {                
        // Room is bag size minus units held. A bag of 30 holding 25 allows a pull of 5 but not a
        // pull of 10.
        if (UserData.Instance.unit_bag - UserData.Instance.unit_inventory.Count < table.Count)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_Summon_WantBag).YesFunction = GoHeroInventory;
            return;
        }

        // Any cost kind other than gem is paid in gold.
        if (table.GetCostKind() == Reward.KIND.GEM)
        {
            if (UserData.Instance.gem < table.Cost)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGem).YesFunction = OpenGemStore;
                return;
            }

            UserData.Instance.gem -= table.Cost;
        }
        else
        {
            if (UserData.Instance.gold < table.Cost)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGold).YesFunction = OpenGoldStore;
                return;
            }

            UserData.Instance.gold -= table.Cost;
        }
        // The currency display is refreshed after the deduction and before the units are made.
        EventManager.Broadcast(GemUI.EVENT.UPDATE);

        OnSummon(table);
    }

    private void OnSummon(SummonTable table)
    {
        if (table == null)
            return;

        // This is the same room test that both callers make before calling here.
        if (UserData.Instance.unit_bag - UserData.Instance.unit_inventory.Count < table.Count)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_Summon_WantBag).YesFunction = GoHeroInventory;
            return;
        }

        summon_table = table;

        KiwiDefines.isEffect = true;

        pick_units.Clear();
        for (int i = 0; i < table.Count; ++i)
        {
            // GetResultStar is called once for each unit made.
            pick_units.Add(UnitCenter.MakeUnit(summon_table.GetResultStar()));
        }

        for (int i = 0; i < pick_units.Count; ++i)
        {
            // All units are made first and then added to the inventory, so the number added equals
            // table.Count.
            UnitCenter.AddInventory(pick_units[i]);
        }

        MissionData.ReportMission(MissionTable.KIND.Summon, pick_units.Count, true);

        // The new units are saved before the result popup opens.
        UserData.Instance.Save("Summon", true);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.SummonClick);
        // The store stays hidden while the result popup is up; FinishSummon shows it again.
        screen_store.SetActive(false);

        PopupSummon popup = (PopupSummon)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_Summon);
        popup.SetSummonData(pick_units, summon_table.GetCostKind(), table.Count);
        popup.ActionClose = FinishSummon;

        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Summon);
    }

    private void FinishSummon(PopupBase popup_base)
    {
        screen_store.SetActive(true);
        // The bag label is refreshed after the popup closes, so it counts the new units.
        UpdateBag();
    }
}

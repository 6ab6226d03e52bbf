/*
 * Shows the player's hero inventory as a scrolling list that can be filtered by class and ordered
 * by one of seven keys, with one hero selectable into a detail slot. SettingScroll rebuilds
 * list_data from the user inventory and applies the class filter. It then stamps each unit with a
 * text sort key, sorts, and either re-initialises the list view or only refreshes it; OnUpdateItem
 * then fills each row from list_data by index. The selected unit lives in select_item and is
 * mirrored into slot_unit. The level-up, evolution and return buttons act on slot_unit's unit
 * through popups whose callbacks redraw the slot and list afterwards.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LobbyMenu_Hero : MenuBase
{
    /// <summary>
    /// Member order matters: ClickSort steps through these by integer value and wraps from DEF back
    /// to LAST, and UpdateSort picks the key value for each member.
    /// </summary>
    public enum SORT_KIND
    {
        LAST,
        STAR,
        LEVEL,
        HP,
        ATK,
        SPD,
        DEF
    }

    /// <summary>
    /// Apart from All, each member's name is compared as text with the Class column of the hero
    /// table in SettingScroll, so a name must match that column exactly to select any heroes.
    /// </summary>
    public enum CLASS_SORT_KIND
    {
        All,
        Warrior,
        Wizard,
        Rogue,
        Knight,
    }

    public GameObject root;
    public GameObject btn_back;
    public GameObject btn_class;
    public GameObject btn_sort;
    public GameObject btn_upgradebag;

    public UILabel lb_sort_class;
    public UILabel lb_sort;
    public UILabel lb_equip_count;

    /// <summary>
    /// Unit picked in the list, or null when nothing is selected; list rows are highlighted by
    /// comparing their unique_no with this unit's.
    /// </summary>
    UnitData select_item;

    public UnitUI slot_unit;
    public GameObject go_slot;
    public GameObject go_slot_empty;
    public GameObject go_level_up;
    public GameObject go_evolution;
    public GameObject go_return;

    public UIScrollView sv;
    public CUIListView m_ListView;

    SORT_KIND sort_kind = SORT_KIND.LAST;
    CLASS_SORT_KIND class_sort_kind = CLASS_SORT_KIND.All;
    
    /// <summary>
    /// Filtered and sorted units that the list view reads by row index; cleared and rebuilt on
    /// every SettingScroll call.
    /// </summary>
    List<UnitData> list_data = new List<UnitData>();

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_HERO);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);

        // The content stays hidden until IE_OpenScreen shows it after the delay.
        root.SetActive(false);
        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);

        root.SetActive(true);
        // Each opening starts with no selection and a full list rebuild, which also resets the
        // scroll view position.
        NonSelectSlot();
        SettingScroll();
    }

    void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;
        UIEventListener.Get(btn_sort).onClick = ClickSort;
        UIEventListener.Get(btn_class).onClick = ClickSortClass;

        UIEventListener.Get(btn_upgradebag).onClick = ClickUpgradeBag;

        // The three sub-menu buttons share one handler, which tells them apart by the GameObject
        // it receives.
        UIEventListener.Get(go_level_up).onClick = ClickSubMenu;
        UIEventListener.Get(go_evolution).onClick = ClickSubMenu;
        UIEventListener.Get(go_return).onClick = ClickSubMenu;
    }

    void ClickSubMenu(GameObject go)
    {
        // The check reads slot_unit rather than select_item; UpdateSelectUnit sets both together
        // and NonSelectSlot clears both together.
        if (slot_unit.unit_data == null)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Tower_SelectFirst);
            return;
        }

        if (go == go_level_up)
        {
            PopupLevelUpHero popup = (PopupLevelUpHero)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_LevelUpHero);
            popup.SetUnit(slot_unit.unit_data);
            // After a level-up the slot and list are redrawn in place, so the new level shows
            // without losing the selection.
            popup.ActionLevelUp = UpdateLevelUp;
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_LevelUpHero);
        }
        else if (go == go_evolution)
        {
            //Evolution = 진화
            if (slot_unit.unit_data.star >= UnitCenter.star_max)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Evolution_Max);
                return;
            }

            // Evolution needs the hero at exactly the maximum level listed for its current star;
            // e.g. if the star-3 row has LV_MAX 30, a star-3 hero at level 29 is refused.
            HeroStatTable star_stat = CSVData.HeroStatList.Find(x => x.Star == slot_unit.unit_data.star);
            if (slot_unit.unit_data.level != star_stat.LV_MAX)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Evolution_WantLevelMax);
                return;
            }

            // The team formation popup in evolution mode lets the player pick the second hero, and
            // that choice comes back through SelectTeamformation.
            PopupTeamFormation popup = (PopupTeamFormation)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_TeamFormation);
            popup.SetKind(PopupTeamFormation.KIND.EVOLUTION, slot_unit.unit_data);
            popup.ActionSelect = SelectTeamformation;
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_TeamFormation);

            // The evolution popup's callbacks are wired here, before that popup is opened, so it
            // can later hide this menu and restore it.
            PopupEvolution popup2 = (PopupEvolution)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_Evolution);
            popup2.ActionStart = StartEvolution;
            popup2.ActionClose = FinishEvolution;
        }
        else if (go == go_return)
        {
            // Returning is refused while the inventory holds one unit or none, so the last hero
            // cannot be returned.
            if (UserData.Instance.unit_inventory.Count <= 1)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Return_LastOne);
                return;
            }

            PopupReturnHero popup = (PopupReturnHero)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_ReturnHero);
            popup.SetUnit(slot_unit.unit_data);
            popup.ActionReturn = ReturnHero;
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_ReturnHero);
        }
    }

    void StartEvolution()
    {
        // Hides the menu content while the evolution popup plays.
        root.SetActive(false);
    }

    void FinishEvolution(PopupBase popup_base)
    {
        root.SetActive(true);

        PopupEvolution popup = (PopupEvolution)popup_base;
        if (popup.is_success)
        {
            // Both heroes are gone, so the slot is emptied as after a release.
            NonSelectSlot();
            SettingScroll(true);
        }
        else
        {
            // On failure the evolution hero popup is opened again instead of clearing the slot.
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_EvolutionHero);
        }
    }

    void SelectTeamformation(int unique_no)
    {
        PopupEvolutionHero popup = (PopupEvolutionHero)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_EvolutionHero);
        // The chosen unit is looked up by its unique number and passed together with the selected
        // hero as the pair to evolve.
        popup.SetUnit(slot_unit.unit_data, UnitCenter.GetInventoryFromUniqueNo(unique_no));
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_EvolutionHero);
    }

    void UpdateButton()
    {
        go_level_up.SetActive(select_item != null);
        go_evolution.SetActive(select_item != null);
        go_return.SetActive(select_item != null);
    }

    void UpdateLevelUp()
    {
        UpdateSelectUnit();
        SettingScroll(true);
    }

    void ReturnHero()
    {
        if (select_item == null)
            return;

        // Removes the unit shown in the slot and saves at once, then clears the selection because
        // that unit no longer exists.
        UnitCenter.RemoveUnit(slot_unit.unit_data.unique_no);
        UserData.Instance.Save("ReturnHero", true);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);

        NonSelectSlot();
        SettingScroll(true);
    }

    void NonSelectSlot()
    {
        select_item = null;
        // The slot is cleared here because UpdateSelectUnit only writes to it when select_item is
        // set.
        slot_unit.SetUnit(null);
        UpdateSelectUnit();
    }

    void UpdateSelectUnit()
    {
        if (select_item != null)
            slot_unit.SetUnit(select_item, true, true, true, true);

        UpdateButton();
        // Visibility follows slot_unit's data, so the empty placeholder and the filled slot are
        // never shown together.
        go_slot_empty.SetActive(slot_unit.unit_data == null);
        go_slot.SetActive(slot_unit.unit_data != null);
    }

    void ClickUpgradeBag(GameObject go)
    {
        // The bag kind is a static value set before the popup opens so the popup can read it; the
        // extend callback refreshes the count label here.
        PopupUpgradeBag.kind = PopupUpgradeBag.KIND.HERO;

        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        PopupUpgradeBag popup = (PopupUpgradeBag)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        popup.ActionExtend = UpdateBag;
    }

    void UpdateBag()
    {
        // Shows units owned against bag capacity; e.g. 12 units in a 30-unit bag reads "12 / 30".
        lb_equip_count.text = string.Format("{0} / {1}", UserData.Instance.unit_inventory.Count, UserData.Instance.unit_bag);
    }

    void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    void ClickSort(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);

        // Steps to the next key and wraps around: from DEF (6) the next value is 7, which equals
        // the member count of 7, so it goes back to LAST (0).
        int next_kind = (int)sort_kind + 1;
        if (next_kind >= Enum.GetValues(typeof(SORT_KIND)).Length)
            next_kind = 0;

        sort_kind = (SORT_KIND)next_kind;

        SettingScroll();
    }

    void ClickSortClass(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);

        int next_kind = (int)class_sort_kind + 1;
        if (next_kind >= Enum.GetValues(typeof(CLASS_SORT_KIND)).Length)
            next_kind = 0;

        class_sort_kind = (CLASS_SORT_KIND)next_kind;

        // Changing the class filter drops the selection, since the selected hero may no longer be
        // in the filtered list.
        NonSelectSlot();
        SettingScroll();
    }

    void SettingScroll(bool only_refresh = false)
    {
        // Does nothing while the menu is inactive; Open's coroutine rebuilds the list once the
        // menu is shown.
        if (gameObject.activeInHierarchy == false)
            return;

        list_data.Clear();

        for (int i = 0; i < UserData.Instance.unit_inventory.Count; ++i)
        {
            if (class_sort_kind == CLASS_SORT_KIND.All)
            {
                list_data.Add(UnitCenter.GetUnitStats(UnitCenter.GetInventoryFromIndex(i)));
            }
            else
            {
                // The class comes from the hero table row whose Index matches the inventory entry,
                // and is compared with the filter name through ObscuredString.
                HeroTable hero_table = CSVData.HeroList.Find(x => x.Index == UserData.Instance.unit_inventory[i].index);
                if (((ObscuredString)class_sort_kind.ToString()) == hero_table.Class)
                    list_data.Add(UnitCenter.GetUnitStats(UnitCenter.GetInventoryFromIndex(i)));
            }
        }

        UpdateBag();
        UpdateSort();

        lb_sort.text = GetSortKindName();
        lb_sort_class.text = GetSortClassKindName();

        // A refresh keeps the current callbacks; with six or fewer rows the list view is reset,
        // otherwise it is refreshed.
        if (only_refresh)
        {
            if (list_data.Count <= 6)
                m_ListView.Reset();
            else
                m_ListView.Refresh();
        }
        else
        {
            // A full build rewires the list view's callbacks, re-initialises it and resets the
            // scroll view position.
            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = GetListCount;
            m_ListView.Init();
            sv.ResetPosition();
        }
    }

    int GetListCount()
    {
        return list_data.Count;
    }

    /// <summary>
    /// The list view calls this for each row it fills, passing an index into list_data and the
    /// row's GameObject.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        //팀에 있는지 검사
        bool is_entry = UserData.Instance.team_tower.Contains((int)(list_data[index].unique_no)) || UserData.Instance.team_raid.Contains((int)(list_data[index].unique_no));

        UnitInventoryItem item = go.GetComponent<UnitInventoryItem>();
        item.SetUnit(list_data[index], is_entry);

        // Highlights the row whose unique number matches the selected unit.
        if (select_item != null)
            item.SetSelectUI(item.unit.unique_no == select_item.unique_no);
        else
            item.SetSelectUI(false);

        item.ActionClick = ClickItem;
    }

    void ClickItem(UnitInventoryItem item)
    {
        // Selecting a row updates the slot and then redraws the list, so the highlight moves to
        // the new row.
        select_item = item.unit;

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        UpdateSelectUnit();
        SettingScroll(true);
    }

    void UpdateSort()
    {
        for (int i = 0; i < list_data.Count; ++i)
        {
            long data = 0;
            switch (sort_kind)
            {
                case SORT_KIND.LAST:
                    data = (int)list_data[i].unique_no;
                    break;
                case SORT_KIND.STAR:
                    data = (int)list_data[i].star;
                    break;
                case SORT_KIND.LEVEL:
                    data = (int)list_data[i].level;
                    break;
                case SORT_KIND.HP:
                    data = (long)list_data[i].hp;
                    break;
                case SORT_KIND.ATK:
                    data = (long)list_data[i].attack;
                    break;
                case SORT_KIND.SPD:
                    data = (long)list_data[i].speed;
                    break;
                case SORT_KIND.DEF:
                    data = (long)list_data[i].defence;
                    break;
            }

            // Builds a zero-padded text key from the value, the star and the unique number; e.g.
            // level 12, star 3, unique number 45 gives "unit_0000012_3_0000045", so ties on the
            // value fall back to star and then to unique number.
            list_data[i].sort_name = string.Format("unit_{0:D7}_{1:D1}_{2:D7}", data, (int)list_data[i].star, list_data[i].unique_no);
        }

        // Comparing b with a sorts the keys in descending order, so the largest value comes first;
        // the zero padding makes text order follow number order while each number fits its width.
        list_data.Sort(delegate(UnitData a, UnitData b)
        {
            return b.sort_name.CompareTo(a.sort_name);
        });
    }

    string GetSortKindName()
    {
        switch (sort_kind)
        {
            case SORT_KIND.LAST:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_LAST);
            case SORT_KIND.LEVEL:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_LEVEL);
            case SORT_KIND.STAR:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_STAR);
            case SORT_KIND.HP:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_HP);
            case SORT_KIND.ATK:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_ATK);
            case SORT_KIND.SPD:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_SPD);
            case SORT_KIND.DEF:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_DEF);

        }

        // Fallback for any value not handled by the switch.
        return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_LAST);
    }

    string GetSortClassKindName()
    {
        switch (class_sort_kind)
        {
            case CLASS_SORT_KIND.Warrior:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Class_Warrior);
            case CLASS_SORT_KIND.Wizard:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Class_Wizard);
            case CLASS_SORT_KIND.Rogue:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Class_Rogue);
            case CLASS_SORT_KIND.Knight:
                return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Class_Knight);
            // All is shown as the literal ALL rather than as a localized text.
            case CLASS_SORT_KIND.All:
                return "ALL";
        }

        return "None";
    }
}

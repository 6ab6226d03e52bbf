/*
 * Lists the user's equipment as EquipData built by EquipCenter.GetStats, optionally filtered to
 * the kind of a selected slot and sorted by a chosen stat. The slots show what is currently
 * equipped, with team stat totals from EquipCenter. With no slot selected, clicking an item shows
 * its details; with a slot selected, clicking equips the item and refreshes both the list and the
 * slots. The EVENT.UPDATE broadcast and the bag upgrade popup callback refresh the list, the slots
 * and the count label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyMenu_Equipments : MenuBase
{
    public enum EVENT
    {
        UPDATE,
    }

    public enum SORT_KIND
    {
        LAST,
        GRADE,
        HP,
        ATK,
        SPD,
        DEF,
    }

    private SORT_KIND sort_kind;

    public GameObject root;
    public GameObject btn_back;
    public GameObject btn_all;
    public GameObject btn_sort;
    public GameObject btn_upgradebag;
    public UILabel lb_sort;
    public UILabel lb_equip_count;

    public List<EquipSlot> slots;
    private List<EquipData> list_data = new List<EquipData>();
    /// <summary>
    /// Null means no slot filter: all inventory items are listed, and item clicks open details
    /// instead of equipping.
    /// </summary>
    private EquipSlot select_slot;

    public NumberUI stat_team_hp;
    public NumberUI stat_team_atk;
    public NumberUI stat_team_spd;
    public NumberUI stat_team_def;
    public GameObject tip;


    public UIScrollView sv;
    public CUIListView m_ListView;


    void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;
        UIEventListener.Get(btn_sort).onClick = ClickSort;
        UIEventListener.Get(btn_all).onClick  = ClickShowAll;
        UIEventListener.Get(btn_upgradebag).onClick = ClickUpgradeBag;

        EventManager.AddListener(EVENT.UPDATE, UpdateEquipments);
    }

    void UpdateEquipments()
    {
        UpdateSlot();
        SettingScroll(true);
    }

    void ClickUpgradeBag(GameObject go)
    {
        // The popup kind is set before the open broadcast, and the close-time callback is attached
        // to the popup instance fetched afterwards.
        PopupUpgradeBag.kind = PopupUpgradeBag.KIND.EQUIPMENT;
        EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        PopupUpgradeBag popup = (PopupUpgradeBag)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_UpgradeBag);
        popup.ActionExtend = UpdateBag;
    }

    void UpdateBag()
    {
        // Shows inventory size against bag capacity, e.g. "12 / 40".
        lb_equip_count.text = string.Format("{0} / {1}", UserData.Instance.equip_inventory.Count, UserData.Instance.equipment_bag);
    }


    void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast<Background.KIND>(Background.EVENT.CHANGE, Background.KIND.L_WEAPON);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);


        root.SetActive(false);
        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);

        root.SetActive(true);

        UpdateSlot();
        SettingScroll();
    }
    void ClickShowAll(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);
        if (select_slot != null)
            select_slot.SetSelectUI(false);
        select_slot = null;
        SettingScroll();
    }
    void ClickSort(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);
        var index = (int)sort_kind;

        index += 1;
        if (index >= System.Enum.GetValues(typeof(SORT_KIND)).Length)
        {
            index = 0;
        }
        sort_kind = (SORT_KIND)index;
        SettingScroll();
    }
    /// <summary>
    /// With only_refresh the existing list bindings are kept, and the scroll position is not reset
    /// by this method; without it, the callbacks are rebound, the view is re-initialised and the
    /// scroll view is reset.
    /// </summary>
    void SettingScroll(bool only_refresh = false)
    {
        if (gameObject.activeInHierarchy == false)
            return;

        list_data.Clear();

        for (var i = 0; i < UserData.Instance.equip_inventory.Count; i++)
        {
            var equit_data = EquipCenter.GetStats(UserData.Instance.equip_inventory[i]);
            // When a slot is selected, only items whose kind equals that slot's kind are kept.
            if (select_slot == null)
                list_data.Add(equit_data);
            else if (equit_data.kind == select_slot.slot_kind)
                list_data.Add(equit_data);
        }

        // The tip is visible only when the filtered list is empty.
        tip.SetActive(list_data.Count == 0);



        UpdateSort();
        lb_sort.text = GetSortKindName();

        if (only_refresh)
        {
            if (list_data.Count <= 12) m_ListView.Reset();
            else
                m_ListView.Refresh();
        }
        else
        {

            m_ListView.OnUpdateItem = OnUpdateItem;
            m_ListView.OnGetItemCount = GetListCount;
            m_ListView.Init();
            sv.ResetPosition();

        }

        UpdateBag();
    }

    private int GetListCount()
    {
        return list_data.Count;
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        var item = go.GetComponent<EquipItem>();
        item.SetItem(list_data[index]);
        item.SetCompareUI(select_slot != null);
        // An item is highlighted when its unique_no is in the user's equip_list, so the list must
        // be refreshed after equipping for the highlights to move.
        item.SetSelectUI(IsEquip(index));
        item.ActionClick = OnEquipItem;
    }

    void OnEquipItem(EquipItem item)
    {
        if (item.equip_data == null)
            return;
        if (select_slot == null)
        {
            item.ShowDetail();
            return;
        }

        item.SetSelectUI(true);
        // The item's kind matches select_slot here because the list was filtered by that slot's
        // kind.
        EquipCenter.SetSlot(item.equip_data.kind, item.equip_data.unique_no);
        select_slot.SetSlotItem(item.equip_data);
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessUP);

        SettingScroll(true);
        UpdateSlot();
    }

    bool IsEquip(int index)
    {
        return UserData.Instance.equip_list.Contains(list_data[index].unique_no);
    }

    void UpdateSort()
    {
        for (var i = 0; i < list_data.Count; i++)
        {
            var value = 0L;
            switch (sort_kind)
            {
                // Each case picks the primary key; stats are cast to long before being formatted.
                case SORT_KIND.LAST: value  = list_data[i].unique_no; break;
                case SORT_KIND.GRADE: value = (int)list_data[i].grade_kind; break;
                case SORT_KIND.HP: value    = (long)list_data[i].hp; break;
                case SORT_KIND.ATK: value   = (long)list_data[i].attack; break;
                case SORT_KIND.SPD: value   = (long)list_data[i].speed; break;
                case SORT_KIND.DEF: value   = (long)list_data[i].defence; break;
            }
            // The key is zero-padded to 7 digits and followed by grade and unique_no as
            // tie-breakers, e.g. HP 1234, grade 2, unique_no 56 gives "unit_0001234_2_0000056".
            list_data[i].sort_name = string.Format("unit_{0:D7}_{1:D1}_{2:D7}", value, (int)list_data[i].grade_kind, list_data[i].unique_no);
        }

        list_data.Sort(delegate (EquipData a, EquipData b)
        {
            // Comparing b with a sorts the keys in descending order, so with LAST the highest
            // unique_no comes first.
            return b.sort_name.CompareTo(a.sort_name);
        });

    }

    private string GetSortKindName()
    {
        switch (sort_kind)
        {
            case SORT_KIND.LAST: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_LAST);
            case SORT_KIND.GRADE: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_GRADE);
            case SORT_KIND.HP: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_HP);
            case SORT_KIND.ATK: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_ATK);
            case SORT_KIND.SPD: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_SPD);
            case SORT_KIND.DEF: return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_DEF);
        }
        // Reached only if sort_kind holds a value outside the enum, in which case the LAST label
        // is shown.
        return KiwiDefines.GetLocalization(KiwiDefines.CSV.Lobby_Sort_LAST);
    }

    void OnSelectSlot(EquipSlot slot)
    {
        if (select_slot != null)
            select_slot.SetSelectUI(false);
        select_slot = slot;
        select_slot.SetSelectUI(true);
        // Selecting a slot does a full rebuild, so the list is re-filtered and the rows show
        // compare UI.
        SettingScroll();
    }


    void UpdateSlot()
    {
        for (var i = 0; i < slots.Count; i++)
        {
            // Slot i gets kind (EquipmentsTable.KIND)i, so the order of the slots list must match
            // the KIND enum order.
            slots[i].ActionClick = OnSelectSlot;
            slots[i].SetSlotKind((EquipmentsTable.KIND)i);
            slots[i].SetSlotItem(EquipCenter.GetSlot((EquipmentsTable.KIND)i));
        }

        // Team totals come from EquipCenter and are cast to long for the number displays.
        var total = EquipCenter.GetEquipTotal();
        stat_team_hp.value  = (long)total.hp;
        stat_team_atk.value = (long)total.attack;
        stat_team_spd.value = (long)total.speed;
        stat_team_def.value = (long)total.defence;
    }

}

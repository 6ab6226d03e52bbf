/*
 * Shows the card catalogue from CSVData.CardList in a centering scroll list, marking which cards
 * the user owns and filtering by grade. Open hides the root, and a coroutine shows it again after
 * a short delay and builds the list. The sort button cycles sort_kind and rebuilds the list
 * through SettingScroll. Whenever a card is centered, the grade and index labels take that card's
 * grade name and colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LobbyMenu_Card : MenuBase
{

    /// <summary>
    /// Index of the card that was last centered; it is compared on each center event so the click
    /// sound plays only when the centered card changes.
    /// </summary>
    int      select_index;


    public enum SORT_KIND
    {
        ALL,
        COMMON,
        RARE,
        EPIC,
        LEGENDARY,
    }


    public GameObject root;
    public GameObject btn_back;
    public GameObject btn_sort;
    public GameObject btn_newworld;
    public UILabel lb_select_index;
    public UILabel lb_grade;
    public UILabel lb_card_count;
    public UILabel lb_sort;

    public UIScrollView sv;
    public UICenterOnChild center;

    /// <summary>
    /// Rows that the list view renders, filled by UpdateSort from the current sort_kind.
    /// </summary>
    private List<CardTable> list_data = new List<CardTable>();
    public CUIListView m_ListView;
    private SORT_KIND sort_kind;


    private void Start()
    {
        UIEventListener.Get(btn_back).onClick     = ClickBack;
        UIEventListener.Get(btn_sort).onClick     = ClickSort;
        UIEventListener.Get(btn_newworld).onClick = ClickNewWorld;

        center.onFinished = OnFinishItem;
        center.onCenter   = OnCenterItem;
    }

    void ClickNewWorld(GameObject go)
    {
        // The same 100 is used as the denominator of lb_card_count, so the portal message changes
        // once owned cards reach that count.
        if (UserData.Instance.card_list.Count < 100)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Card_ClosePortal_Click_Fail);
        }
        else
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Card_ClosePortal_Click_Success);
        }
    }

    void ClickSort(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.BlessAutoUP);
        // The index wraps to ALL after the last value: LEGENDARY is 4, 4 + 1 = 5, which equals the
        // five enum values, so it resets to 0.
        var index = (int)sort_kind;

        index += 1;
        if (index >= System.Enum.GetValues(typeof(SORT_KIND)).Length)
        {
            index = 0;
        }
        sort_kind = (SORT_KIND)index;
        SettingScroll();
    }

    void OnFinishItem()
    {
    }

    void OnCenterItem(GameObject go)
    {
        if (go == null) return;
        SecretCardItem scd = go.GetComponent<SecretCardItem>();
        if (scd == null) return;

        if (select_index != (int)scd.card_table.Index)
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        select_index = (int)scd.card_table.Index;
        // A grade outside C, B, A and S leaves the grade label and both colours as they were; only
        // the index text below is updated.
        switch (scd.card_table.GetGradeKind())
        {
            case CardTable.GRADE_KIND.C:
            {
                lb_grade.text = "Common";
                lb_grade.color = lb_select_index.color = UnityEngine.GTColor.greenyellow;
            }
            break;

            case CardTable.GRADE_KIND.B:
            {
                lb_grade.text = "Rare";
                lb_grade.color = lb_select_index.color = UnityEngine.GTColor.skyblue;
            }
            break;

            case CardTable.GRADE_KIND.A:
            {
                lb_grade.text = "Epic";
                lb_grade.color = lb_select_index.color = UnityEngine.GTColor.violet;
            }
            break;

            case CardTable.GRADE_KIND.S:
            {
                lb_grade.text = "Lengendary";
                lb_grade.color = lb_select_index.color = UnityEngine.GTColor.orangered;
            }
            break;
        }
        lb_select_index.text = scd.card_table.Index.ToString();
    }

    void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast<Background.KIND>(Background.EVENT.CHANGE, Background.KIND.L_CARD);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);

        // The root stays hidden until IE_OpenScreen re-enables it after the delay.
        root.SetActive(false);
        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);

        root.SetActive(true);
        lb_sort.text = sort_kind.ToString();

        SettingScroll();
        // Shows owned cards over the fixed total, e.g. "37 / 100".
        lb_card_count.text = string.Format("{0} / {1}", UserData.Instance.card_list.Count, 100);
    }

    void SettingScroll()
    {
        // While the menu is inactive, a sort change only updates sort_kind, and the list is
        // rebuilt when the open coroutine next calls this method.
        if (gameObject.activeInHierarchy == false)
            return;

        UpdateSort();

        // The callbacks are rebound before Init, so the view reads the count and rows from the
        // list_data that UpdateSort just produced.
        m_ListView.OnUpdateItem = OnUpdateItem;
        m_ListView.OnGetItemCount = GetListCount;
        m_ListView.Init();

        m_ListView.SetFocusOnCenter(1);
        // Passing item 1 straight to OnCenterItem fills the grade and index labels as soon as the
        // list is built; a null item is ignored by its guards.
        OnCenterItem(m_ListView.GetItem(1));
        
        sv.ResetPosition();
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        var item = go.GetComponent<SecretCardItem>();
        item.SetNewUI(false);
        var data = list_data[index];
        // A card counts as owned when its Index is in the user's card_list.
        item.SetCard(data, UserData.Instance.card_list.Contains((int)data.Index));
    }

    private int GetListCount()
    {
        return list_data.Count;
    }

    void UpdateSort()
    {
        lb_sort.text = sort_kind.ToString();
        switch (sort_kind)
        {
            // ALL assigns the shared CSVData.CardList reference itself, while each grade filter
            // uses FindAll, which builds a new list.
            case SORT_KIND.ALL: list_data = CSVData.CardList; break;
            case SORT_KIND.COMMON: list_data = CSVData.CardList.FindAll(x => x.GetGradeKind() == CardTable.GRADE_KIND.C); break;
            case SORT_KIND.RARE: list_data = CSVData.CardList.FindAll(x => x.GetGradeKind() == CardTable.GRADE_KIND.B); break;
            case SORT_KIND.EPIC: list_data = CSVData.CardList.FindAll(x => x.GetGradeKind() == CardTable.GRADE_KIND.A); break;
            case SORT_KIND.LEGENDARY: list_data = CSVData.CardList.FindAll(x => x.GetGradeKind() == CardTable.GRADE_KIND.S); break;
        }
    }
}

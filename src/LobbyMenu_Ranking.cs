/*
 * Shows one of three ranking lists, chosen by tab toggles. Open clears each list's is_update flag
 * and selects the floor tab. After a half-second delay it shows the root and opens whichever
 * list's toggle is on; a tab click repeats that same choice.
 */
using UnityEngine;
using System.Collections;

public class LobbyMenu_Ranking : MenuBase
{
    public enum KIND
    {
        Top_Floor,
        Top_Boss,
        Top_Boss_Damage
    }

    public GameObject btn_back;
    public UIToggle tg_top_floor;
    public UIToggle tg_top_boss;
    public UIToggle tg_top_boss_damage;

    public GameObject root;

    public RankingBase rank_top_floor;
    public RankingBase rank_top_boss;
    public RankingBase rank_top_boss_damage;

    private void Start()
    {
        UIEventListener.Get(btn_back).onClick = ClickBack;

        UIEventListener.Get(tg_top_floor.gameObject).onClick = ClickTab;
        UIEventListener.Get(tg_top_boss.gameObject).onClick = ClickTab;
        UIEventListener.Get(tg_top_boss_damage.gameObject).onClick = ClickTab;
    }

    private void ClickBack(GameObject go)
    {
        EventManager.Broadcast(LobbyManager.EVENT.MENU_BACK);
    }

    public override void Open()
    {
        base.Open();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_RANK);
        EventManager.Broadcast(Background.EVENT.FADE_IN_LIGHT);
        
        rank_top_floor.is_update = false;
        rank_top_boss.is_update = false;
        rank_top_boss_damage.is_update = false;

        // The floor tab is switched on at every open, so the screen always starts on the floor
        // ranking.
        tg_top_floor.value = true;

        // 첫 프레임은 쉬어가자,
        root.SetActive(false);
        StartCoroutine(IE_OpenScreen(0.5f));
    }

    IEnumerator IE_OpenScreen(float sec)
    {
        yield return new WaitForSeconds(sec);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.PopupOpen);
        root.SetActive(true);

        OpenTab();
    }

    void OpenTab()
    {
        // Each list is active only while its toggle is on. Open is called only on the first list
        // whose toggle is on, in the order floor, boss, damage.
        rank_top_floor.gameObject.SetActive(tg_top_floor.value);
        rank_top_boss.gameObject.SetActive(tg_top_boss.value);
        rank_top_boss_damage.gameObject.SetActive(tg_top_boss_damage.value);

        if (tg_top_floor.value)
        {
            rank_top_floor.Open();
        }
        else if (tg_top_boss.value)
        {
            rank_top_boss.Open();
        }
        else if( tg_top_boss_damage.value )
        {
            rank_top_boss_damage.Open();
        }
    }

    private void ClickTab(GameObject go)
    {
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
        // The clicked object is ignored; OpenTab reads all three toggles again.
        OpenTab();
    }
}

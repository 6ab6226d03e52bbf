/*
 * Runs the battle view with two FloorUI panels used in turn. The current panel fights, and after a
 * victory the other panel is filled for the next floor and slid into place. After a defeat and a
 * one-second wait, the player gets either the Defeat popup, which can lead through Bless to a
 * rebirth on the same floor, or the tower result. Monster stats for each floor come from the CSV
 * tower table, split evenly across that floor's monsters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameMenu_Main : MenuBase
{
    public FloorUI go_floor_1;
    public FloorUI go_floor_2;
    private FloorUI go_floor_current;
    private FloorUI go_floor_next;

    /// <summary>
    /// Both panels report to the same handlers; panel 2 starts hidden at -720, the spot where
    /// GoNextFloor slides finished floors.
    /// </summary>
    void Awake()
    {
        go_floor_1.ActionPause = OpenPopupPause;
        go_floor_2.ActionPause = OpenPopupPause;
        go_floor_1.ActionBattleFinish = OnBattleFinish;
        go_floor_2.ActionBattleFinish = OnBattleFinish;
        go_floor_current = go_floor_1;
        go_floor_next = go_floor_2;
        go_floor_next.gameObject.SetActive(false);
        VectorUtil.localy(go_floor_next.transform, -720f);

        // The Defeat popup's close callback chooses between rebirth and ending the run.
        PopupDefeat popup = (PopupDefeat)GameManager.Instance.GetPopup(GameManager.POPUP_LIST.Popup_Defeat);
        popup.ActionClose = OnRebirth;
    }

    void OpenPopupPause()
    {
        EventManager.Broadcast(GameManager.EVENT.POPUP_OPEN, GameManager.POPUP_LIST.Popup_Pause);
    }

    void OnBattleFinish(bool is_victory)
    {
        if (is_victory)
        {
            StartCoroutine(IE_Next());
        }
        else
        {
            if (UserData.Instance.is_vibration)
                Handheld.Vibrate();

            StartCoroutine(IE_GoResult(is_victory));
        }
    }

    /// <summary>
    /// Offers a rebirth while rebirth_count is below PopupDefeat.rebirth_max and
    /// LobbyConfig.is_auto_enter is off; otherwise it counts a challenge and shows the result.
    /// </summary>
    IEnumerator IE_GoResult(bool is_victory)
    {
        yield return new WaitForSeconds(1f);

        if (GameConfig.rebirth_count < PopupDefeat.rebirth_max && !LobbyConfig.is_auto_enter)
        {
            EventManager.Broadcast(GameManager.EVENT.POPUP_OPEN, GameManager.POPUP_LIST.Popup_Defeat);
        }
        else
        {
            UserData.Instance.stats_challenge_count++;
            EventManager.Broadcast(GameManager.EVENT.POPUP_OPEN, GameManager.POPUP_LIST.Popup_TowerResult);
        }
    }

    /// <summary>
    /// Builds the first floor from GameConfig.floor on the current panel; combat starts later, when
    /// OnBattle is called.
    /// </summary>
    void Start()
    {
        go_floor_current.SetUI(GameConfig.floor);
        go_floor_current.SetHero(GetHeroDataList());
        go_floor_current.SetMonster(GetMonsterDataList());
        go_floor_current.SetBattle();
    }

    public void OnBattle()
    {
        go_floor_current.OnBattle();
    }

    public void StopBattle()
    {
        go_floor_current.StopBattle();
    }

    /// <summary>
    /// is_rebirth on the closing Defeat popup picks the path. The Bless popup's close callback is
    /// set each time, replacing any earlier one.
    /// </summary>
    public void OnRebirth(PopupBase popup_base)
    {
        PopupDefeat popup = (PopupDefeat)popup_base;
        if (popup.is_rebirth)
        {
            EventManager.Broadcast(GameManager.EVENT.POPUP_OPEN, GameManager.POPUP_LIST.Popup_Bless);
            GameManager.Instance.GetPopup(GameManager.POPUP_LIST.Popup_Bless).ActionClose = RebirthBattleStart;
        }
        else
        {
            EventManager.Broadcast(GameManager.EVENT.POPUP_OPEN, GameManager.POPUP_LIST.Popup_TowerResult);
        }
    }

    /// <summary>
    /// Revives the team on the same panel and floor, then resumes combat.
    /// </summary>
    void RebirthBattleStart(PopupBase popup)
    {
        go_floor_current.OnRebirth();
        go_floor_current.OnBattle();
    }

    /// <summary>
    /// Stops if the run ended during the wait, for example through exit from the pause popup, which
    /// clears is_play.
    /// </summary>
    IEnumerator IE_Next()
    {
        yield return new WaitForSeconds(0.5f);
        if (!GameConfig.is_play) yield break;

        GoNextFloor();
    }

    /// <summary>
    /// The checks are cumulative rather than else-if, so at floor 250 every clear reports the 10,
    /// 100 and 200 achievements again.
    /// </summary>
    void CheckAchievements()
    {
        if (GameConfig.floor >= 10)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_10_floor_arrival);
        }
        if (GameConfig.floor >= 100)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_100_floor_arrival);
        }
        if (GameConfig.floor >= 200)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_200_floor_arrival);
        }
        if (GameConfig.floor >= 300)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_300_floor_arrival);
        }
        if (GameConfig.floor >= 400)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_400_floor_arrival);
        }
        if (GameConfig.floor >= 500)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_500_floor_arrival);
        }
        if (GameConfig.floor >= 600)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_600_floor_arrival);
        }
        if (GameConfig.floor >= 700)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_700_floor_arrival);
        }
        if (GameConfig.floor >= 800)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_800_floor_arrival);
        }
        if (GameConfig.floor >= 900)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_900_floor_arrival);
        }
        if (GameConfig.floor >= 1000)
        {
            Kiwi_Platform.Instance.UpdateAchievements(Kiwi_Platform.ACHIEVEMENT_KIND.achievement_1000_floor_arrival);
        }
    }

    /// <summary>
    /// Ends the current battle, raises the floor and fills the hidden panel for it. The next panel
    /// starts at 720 and tweens to 0 while the current one tweens to -720, and DOComplete first
    /// finishes any running tween on each. The two panels swap roles once the current panel's tween
    /// completes.
    /// </summary>
    void GoNextFloor()
    {
        go_floor_current.gameObject.SetActive(true);
        go_floor_next.gameObject.SetActive(true);

        go_floor_current.EndBattle();
        GameConfig.floor++;

        CheckAchievements();

        List<UnitData> data = UnitCenter.GetHeroTeamBase(UserData.Instance.team_tower);
        go_floor_next.SetUI(GameConfig.floor);
        go_floor_next.SetHero(GetHeroDataList());
        go_floor_next.SetMonster(GetMonsterDataList());
        go_floor_next.SetBattle();

        VectorUtil.localy(go_floor_next.transform, 720f);
        go_floor_next.transform.DOComplete();
        go_floor_next.transform.DOLocalMoveY(0f, 0.5f);
        VectorUtil.localy(go_floor_current.transform, 0f);
        go_floor_current.transform.DOComplete();
        go_floor_current.transform.DOLocalMoveY(-720f, 0.5f).OnComplete(FinishNextFloor);

        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.NextFloor);
    }

    /// <summary>
    /// Hides the panel that slid out and swaps the references, so go_floor_current names the
    /// visible panel before combat starts on it.
    /// </summary>
    void FinishNextFloor()
    {
        go_floor_current.gameObject.SetActive(false);
        if (go_floor_next == go_floor_1)
        {
            go_floor_current = go_floor_1;
            go_floor_next = go_floor_2;
        }
        else
        {
            go_floor_next = go_floor_1;
            go_floor_current = go_floor_2;
        }

        go_floor_current.OnBattle();

    }

    List<UnitData> GetHeroDataList()
    {
        return UnitCenter.GetHeroTeamBase(UserData.Instance.team_tower);
    }

    /// <summary>
    /// Finds the tower row covering the current floor, or reuses the last row kept in
    /// GameConfig.tower_table; since Init clears that field, the first floor of a run must match a
    /// row. Level, hp, attack, speed and defence are divided by the count, so with 3 monsters each
    /// gets a third, and a count of 0 returns an empty list.
    /// </summary>
    List<UnitData> GetMonsterDataList()
    {
        TowerTable table = CSVData.TowerList.Find(a =>
        {
            return a.IsFloor(GameConfig.floor);
        });
        if (table != null) GameConfig.tower_table = table;

        int monster_count = GameConfig.tower_table.GetMonsterCount();

        List<UnitData> list = new List<UnitData>();
        for (int i = 0; i < monster_count; i++)
        {
            UnitData data = new UnitData(UnitData.KIND.MONSTER, GameConfig.tower_table.GetMonsterLevel() / monster_count, GameConfig.tower_table.GetMonsterStar(), GameConfig.tower_table.GetMonsterIndex());
            data.hp = GameConfig.tower_table.GetMonsterHP() / monster_count;
            data.attack = GameConfig.tower_table.GetMonsterAttack() / monster_count;
            data.speed = GameConfig.tower_table.GetMonsterSpeed() / monster_count;
            data.defence = GameConfig.tower_table.GetMonsterDefense() / monster_count;
            list.Add(data);
        }
        return list;
    }
}

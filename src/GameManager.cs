/*
 * Drives the tower battle scene. Awake registers the singleton, gathers the popup and menu
 * components under the POPUP and MENU roots, wires popup callbacks and opens the main menu. Start
 * resets GameConfig and begins the battle when the screen fade finishes. Popups and menus are
 * found by enum name and opened either directly or through EventManager broadcasts, and
 * OpenPopupList acts as a stack that Escape closes from the top. Exiting credits the run's
 * earnings to UserData, saves them and fades to the lobby, while each frame advances UserData's
 * timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public enum EVENT
    {
        POPUP_OPEN,
        POPUP_CLOSE,
        POPUP_LAST_CLOSE,
        MENU_OPEN,
        MENU_BACK,
        POPUP_PAUSE,
    }

    public enum POPUP_LIST
    {
        Popup_Pause,
        Popup_Defeat,
        Popup_TowerResult,
        Popup_Bless,
        Popup_PickSecretCard,
    }

    public enum MENU_LIST
    {
        NONE,
        Menu_Main,
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this scene's lifetime.
    /// </summary>
    private static GameManager instance = null;
    public static GameManager Instance
    {
        get { return instance; }
    }

    public Camera camera_game;
    public Camera camera_ui;

    private bool is_play;
    /// <summary>
    /// The last root menu opened (NONE or Menu_Main); BackMenu and CloseLastMenu return to it.
    /// </summary>
    public static MENU_LIST lastMenu;

    #region Popup
    public GameObject POPUP;
    /// <summary>
    /// Open popups in the order they were opened, with the last entry being the one Escape closes;
    /// popupList holds every popup under POPUP, open or not.
    /// </summary>
    private List<PopupBase> OpenPopupList = new List<PopupBase>();
    private List<PopupBase> popupList = new List<PopupBase>();
    #endregion

    #region Menu
    public GameObject MENU;
    private MENU_LIST currentMenu;
    private List<MenuBase> menuList = new List<MenuBase>();
    #endregion


    void OnDestroy()
    {
        instance = null;
    }


    void Awake()
    {
        instance = this;

        EventManager.AddListener(Kiwi_Scene.EVENT.AskQuit, AskQuit);
        EventManager.AddListener(Kiwi_Scene.EVENT.CancelQuit, CancelQuit);

        Time.timeScale = 1f;
        Defines.timeScale = 1f;
        KiwiDefines.touchThreshold(100);

        Kiwi_Camera.Instance.blurTarget1 = camera_game;
        Kiwi_Camera.Instance.blurTarget2 = camera_ui;
        if (UserData.Instance.is_high_quaility)
        {    //60프레임으로 설정 
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 40;
        }
        InitMenu();
        InitPopup();

        OpenMenu(MENU_LIST.Menu_Main);

        // 배경음 설정이 있을경우 플레이리스트 설정 배경음시작
        if (KiwiDefines.isBGM == 1)
        {
            KiwiDefines.PlayMusicPlaylist(GameConfig.music_name);
        }

        // An overlap popup opens on top of the others without closing them in OpenPopup.
        GetPopup(POPUP_LIST.Popup_PickSecretCard).isOverlap = true;

        // These casts need child objects named Popup_Pause and Popup_TowerResult that carry these
        // subclasses; a missing object leaves null and the assignment below throws.
        PopupPause popup_Pause = (PopupPause)GetPopup(POPUP_LIST.Popup_Pause);
        popup_Pause.ActionPause = OnPause;
        popup_Pause.ActionClose = OnResume;
        popup_Pause.ActionExit = OnExit;

        PopupTowerResult popup_tower_result = (PopupTowerResult)GetPopup(POPUP_LIST.Popup_TowerResult);
        popup_tower_result.ActionClose = OnExit;
    }

    void OnResume(PopupBase popup)
    {
        OnPause(false);
    }

    void OnExit(PopupBase popup)
    {
        OnExit();
    }

    /// <summary>
    /// Stops battle and play and freezes Defines.timeScale. Only when gold was earned does it
    /// credit gold, keys, totals and kills, raise best_floor, report missions, save and upload the
    /// floor; a run with zero gold skips all of this, keys and kills included. The lobby loads once
    /// the fade-in finishes.
    /// </summary>
    void OnExit()
    {
        GameConfig.is_battle = false;
        GameConfig.is_play = false;

        Defines.timeScale = 0f;

        if (GameConfig.gold > 0)
        {
            UserData.Instance.gold += GameConfig.gold;
            UserData.Instance.key += GameConfig.key;
            UserData.Instance.stats_totalgold += GameConfig.gold;
            UserData.Instance.stats_monster_count += GameConfig.monster;

            if (UserData.Instance.best_floor < GameConfig.floor) UserData.Instance.best_floor = GameConfig.floor;

            MissionData.ReportMission(MissionTable.KIND.TowerKill, GameConfig.monster, true);
            MissionData.ReportMission(MissionTable.KIND.Floor, GameConfig.floor, false);

            UserData.Instance.Save("TowerExit", true);
            UserData.Instance.UploadScore(KiwiDefines.LEADER_BOARD.TopFloor.ToString(), GameConfig.floor);
        }


        KiwiDefines.StopMusic(0.5f);
        Kiwi_ScreenFader.Instance.ActionFinish = GoLobby;
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.5f);
    }

    void GoLobby()
    {
        Kiwi_Scene.Instance.Go(Kiwi_Scene.SceneName.SceneLobby);
    }

    void AskQuit()
    {
        KiwiDefines.AddNotification();
    }

    void CancelQuit()
    {
        Kiwi_Common.Instance.CancelAllLocalNotifications();
    }

    /// <summary>
    /// Opens the pause popup when the app goes to the background during an active battle; nothing
    /// happens on resume or outside battle.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (GameConfig.is_play)
            {
                if (GameConfig.is_battle)
                {
                    OpenPopup(POPUP_LIST.Popup_Pause);
                }
            }
        }
    }

    /// <summary>
    /// Escape is ignored while a scene is still loading or while LoadingUI, an effect or a
    /// NoticePopup is active; otherwise it closes the top popup, or opens the pause popup if none
    /// is open.
    /// </summary>
    void CheckQuit()
    {
        if (Kiwi_Scene.Instance != null && !Kiwi_Scene.Instance.isLoaded)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LoadingUI.isActive)
            {
                return;
            }
            if (KiwiDefines.isEffect)
            {
                return;
            }
            if (NoticePopup.IsActive)
            {
                return;
            }
            if (OpenPopupList.Count > 0)
            {
                CloseLastPopup();
            }
            else
            {
                CheckPause();
            }
        }
    }

    void CheckPause()
    {
        if (GameConfig.is_play)
        {
            OpenPopup(POPUP_LIST.Popup_Pause);
        }
    }

    void Update()
    {
        CheckQuit();
        PlayTime();
    }

    /// <summary>
    /// Uses unscaled delta time, so these counters keep running while Time.timeScale is 0 during
    /// pause; three count up and three count down, with no floor at zero.
    /// </summary>
    void PlayTime()
    {
        UserData.Instance.server_time += Time.unscaledDeltaTime;
        UserData.Instance.interstitial_time += Time.unscaledDeltaTime;

        UserData.Instance.play_time += Time.unscaledDeltaTime;
        UserData.Instance.total_time += Time.unscaledDeltaTime;

        UserData.Instance.mssion_remain_time -= Time.unscaledDeltaTime;
        UserData.Instance.video_time -= Time.unscaledDeltaTime;
        UserData.Instance.raid_remain_time -= Time.unscaledDeltaTime;
    }

    // Use this for initialization
    void Start()
    {
        // The run is reset here, before the fade-out calls BattleStart, which sets is_play and
        // starts combat on the main menu.
        GameConfig.Init();

        Kiwi_ScreenFader.Instance.ActionFinish = BattleStart;
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_OUT, 0.5f);
    }

    void BattleStart()
    {
        GameConfig.is_play = true;
        GameMenu_Main menu_main = (GameMenu_Main)GetMenu(MENU_LIST.Menu_Main);
        menu_main.OnBattle();
    }

    /// <summary>
    /// Pausing sets both time scales to 0; resuming sets Defines.timeScale to game_speed and
    /// Time.timeScale to 1.
    /// </summary>
    void OnPause(bool is_pause)
    {
        GameConfig.is_pause = is_pause;
        if (is_pause)
        {
            Defines.timeScale = 0f;
            Time.timeScale = 0f;
        }
        else
        {
            Defines.timeScale = GameConfig.game_speed;
            Time.timeScale = 1f;
        }
    }

    #region Popup Method

    void InitPopup()
    {
        OpenPopupList.Clear();
        popupList.AddRange(POPUP.GetComponentsInChildren<PopupBase>(true));
        EventManager.AddListener<POPUP_LIST>(EVENT.POPUP_OPEN, OpenPopup);
        EventManager.AddListener<PopupBase>(EVENT.POPUP_CLOSE, ClosePopup);
    }

    public PopupBase GetPopup(POPUP_LIST popup)
    {
        // Compares each GameObject name with the enum's text, so every popup object must be named
        // exactly like its POPUP_LIST entry; returns null if none matches.
        return popupList.Find(b => { return b.name == popup.ToString(); });
    }

    /// <summary>
    /// Ignores unknown popups and popups that are already open. Before a non-overlap popup opens,
    /// it closes every open popup that is neither overlap nor locked; opening Popup_PickSecretCard,
    /// marked as overlap in Awake, leaves the open popups in place.
    /// </summary>
    public void OpenPopup(POPUP_LIST popup)
    {
        PopupBase b = GetPopup(popup);
        if (b == null) return;

        if (OpenPopupList.Contains(b))
        {
            return;
        }

        KiwiDefines.backspacePopup = true;
        if (!b.isOverlap)
        {
            List<PopupBase> removeList = OpenPopupList.FindAll(a =>
            {
                return !a.isOverlap && !a.isLock;
            });
            if (removeList != null)
            {
                for (int i = 0; i < removeList.Count; i++)
                {
                    OpenPopupList.Remove(removeList[i]);
                    removeList[i].Close();
                }
            }
        }

        if (!OpenPopupList.Contains(b)) OpenPopupList.Add(b);
        b.Open();
    }

    void CloseLastPopup()
    {
        if (OpenPopupList.Count == 0)
        {
            return;
        }

        ClosePopup(OpenPopupList[OpenPopupList.Count - 1]);
    }

    public void ClosePopup(POPUP_LIST popup)
    {
        PopupBase b = GetPopup(popup);
        if (b == null) return;
        ClosePopup(b);
    }

    /// <summary>
    /// Handles only popups in OpenPopupList, and a locked popup stays open and listed. When the
    /// list becomes empty, backspacePopup is cleared and music volume goes back to 1.
    /// </summary>
    public void ClosePopup(PopupBase popup)
    {
        if (OpenPopupList.Count == 0)
        {
            return;
        }

        PopupBase b = OpenPopupList.Find(a => { return a == popup; });
        if (b == null)
        {
            return;
        }

        if (!b.isLock)
        {
            OpenPopupList.Remove(b);
            b.Close();
        }
        if (OpenPopupList.Count == 0)
        {
            KiwiDefines.backspacePopup = false;
            KiwiDefines.SetVolumeMusic(1f);
        }

    }

    #endregion

    #region Menu Method

    void InitMenu()
    {
        menuList.AddRange(MENU.GetComponentsInChildren<MenuBase>(true));

        EventManager.AddListener<MENU_LIST>(EVENT.MENU_OPEN, OpenMenu);
        EventManager.AddListener(EVENT.MENU_BACK, BackMenu);
    }

    /// <summary>
    /// Uses the same name-matching rule as GetPopup, against MENU_LIST names.
    /// </summary>
    MenuBase GetMenu(MENU_LIST menu)
    {
        return menuList.Find(b => { return b.name == menu.ToString(); });
    }

    /// <summary>
    /// Returns early if the menu is already current or has no matching object, and never closes the
    /// previous menu. NONE and Menu_Main become lastMenu and clear backspaceMenu; any other menu
    /// sets backspaceMenu.
    /// </summary>
    void OpenMenu(MENU_LIST menu)
    {
        if (currentMenu == menu)
        {
            return;
        }

        MenuBase b = GetMenu(menu);
        if (b == null) return;

        b.Open();
        switch (menu)
        {
            case MENU_LIST.NONE:
            case MENU_LIST.Menu_Main: lastMenu = menu; KiwiDefines.backspaceMenu = false; break;
            default: KiwiDefines.backspaceMenu = true; break;
        }

        currentMenu = menu;
    }

    /// <summary>
    /// Goes from lastMenu to NONE, and from any other menu back to lastMenu.
    /// </summary>
    void CloseLastMenu()
    {
        if (currentMenu == MENU_LIST.NONE)
        {
            return;
        }

        if (currentMenu == lastMenu)
        {
            OpenMenu(MENU_LIST.NONE);
        }
        else
        {
            OpenMenu(lastMenu);
        }
    }

    void BackMenu()
    {
        OpenMenu(lastMenu);
    }

    #endregion
}

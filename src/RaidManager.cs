/*
 * Drives the raid scene: it sets the time scale, frame rate and music, gathers the scene's menus
 * and popups by name, and runs the start flow from a screen fade to the ready popup to the battle.
 * Start calls RaidConfig.Init, fades the screen out and opens the main menu; when the fade
 * finishes the ready popup opens, and closing it starts the battle. Open popups are kept in
 * OpenPopupList in open order, so Escape closes the latest one or else opens the pause popup.
 * Pausing zeroes both time scales, and exiting fades in and loads the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidManager : MonoBehaviour {
    public Camera camera_game;
    public Camera camera_ui;

    private bool is_play;

    public enum EVENT {
        POPUP_OPEN,
        POPUP_CLOSE,
        POPUP_LAST_CLOSE,

        MENU_OPEN,
        MENU_BACK,

        POPUP_PAUSE,
    }

    public enum POPUP_LIST {
        Popup_Pause,
        Popup_RaidResult,
        Popup_ReadyGo,
        Popup_PickEquipments,
    }

    public enum MENU_LIST {
        NONE,

        Menu_Main,
    }

    public GameObject POPUP;
    /// <summary>
    /// Popups currently open, in the order they were opened; the last entry is the one Escape
    /// closes.
    /// </summary>
    private List<PopupBase> OpenPopupList = new List<PopupBase>();
    /// <summary>
    /// Every PopupBase under POPUP, inactive ones included, looked up by GameObject name.
    /// </summary>
    private List<PopupBase> popupList = new List<PopupBase>();

    public GameObject MENU;
    private List<MenuBase> menuList = new List<MenuBase>();

    private static RaidManager instance = null;
    public static RaidManager Instance {
        get { return instance; }
    }

    void OnDestroy() {
        instance = null;
    }

    void Awake() {
        // Instance is set here and cleared in OnDestroy, so it is null once this object is
        // destroyed.
        instance = this;

        EventManager.AddListener(Kiwi_Scene.EVENT.AskQuit, AskQuit);
        EventManager.AddListener(Kiwi_Scene.EVENT.CancelQuit, CancelQuit);

        Time.timeScale = 1;
        Defines.timeScale = 1;
        KiwiDefines.touchThreshold(100);

        Kiwi_Camera.Instance.blurTarget1 = camera_game;
        Kiwi_Camera.Instance.blurTarget2 = camera_ui;

        if (UserData.Instance.is_high_quaility) {
            Application.targetFrameRate = 60;
        }
        else {
            Application.targetFrameRate = 40;
        }

        // Menus and popups must be collected before the GetPopup calls below, which return null
        // for anything not yet in popupList.
        InitMenu();
        InitPopup();

        if (KiwiDefines.isBGM == 1) {
            KiwiDefines.PlayMusic(RaidConfig.music_name);
        }

        PopupPause popup_pause = (PopupPause)GetPopup(POPUP_LIST.Popup_Pause);
        popup_pause.ActionPause = OnPause;
        popup_pause.ActionClose = OnResume;
        popup_pause.ActionExit = OnExit;

        PopupRaidResult popup_result = (PopupRaidResult)GetPopup(POPUP_LIST.Popup_RaidResult);
        popup_result.ActionClose = OnExit;

        // An overlap popup opens over the others without OpenPopup closing them.
        GetPopup(POPUP_LIST.Popup_PickEquipments).isOverlap = true;
    }

    private void OnResume(PopupBase popup) {
        OnPause(false);
    }

    private void OnExit(PopupBase popup) {
        OnExit();
    }

    private void OnExit() {
        // Zeroes Defines.timeScale and clears both flags, so RaidMenu_Main stops applying the game
        // speed while the fade and scene change run.
        Defines.timeScale = 0;

        RaidConfig.is_battle = false;
        RaidConfig.is_play = false;

        KiwiDefines.StopMusic(0.5f);
        // The fader calls GoLobby when the 0.5 second fade finishes.
        Kiwi_ScreenFader.Instance.ActionFinish = GoLobby;
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.5f);
    }

    private void GoLobby() {
        Kiwi_Scene.Instance.Go(Kiwi_Scene.SceneName.SceneLobby);
    }

    void AskQuit() {
        KiwiDefines.AddNotification();
    }

    void CancelQuit() {
        Kiwi_Common.Instance.CancelAllLocalNotifications();
    }

    void OnApplicationPause(bool pause) {
        // The pause popup opens only when the app goes to the background during a running battle.
        if (pause && RaidConfig.is_play && RaidConfig.is_battle) {
            OpenPopup(POPUP_LIST.Popup_Pause);
        }
    }

    void CheckQuit() {
        // Escape is ignored while the scene is still loading, and also while a loading screen, an
        // effect or a notice popup is showing.
        if (Kiwi_Scene.Instance != null) {
            if (!Kiwi_Scene.Instance.isLoaded) {
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (LoadingUI.isActive) return;
            if (KiwiDefines.isEffect) return;
            if (NoticePopup.IsActive) return;

            // Escape closes the most recently opened popup first; with none open, CheckPause opens
            // the pause popup, but only while play is running.
            if (OpenPopupList.Count > 0) {
                CloseLastPopup();
            }
            else {
                CheckPause();
            }
        }
    }

    void CheckPause() {
        if (RaidConfig.is_play) {
            OpenPopup(POPUP_LIST.Popup_Pause);
        }
    }

    void Update() {
        CheckQuit();
        PlayTime();
    }

    void PlayTime() {
        // Unscaled delta time keeps these timers running while Time.timeScale is 0 during a pause;
        // elapsed counters grow and remaining-time counters shrink.
        UserData.Instance.server_time += Time.unscaledDeltaTime;
        UserData.Instance.interstitial_time += Time.unscaledDeltaTime;
        UserData.Instance.play_time += Time.unscaledDeltaTime;
        UserData.Instance.total_time += Time.unscaledDeltaTime;
        UserData.Instance.mssion_remain_time -= Time.unscaledDeltaTime;
        UserData.Instance.video_time -= Time.unscaledDeltaTime;
        UserData.Instance.raid_remain_time -= Time.unscaledDeltaTime;
    }

    // Use this for initialization
    void Start() {
        // Init runs before Menu_Main opens, because that menu's Open reads the equipment totals
        // and floor that Init sets.
        RaidConfig.Init();
        Kiwi_ScreenFader.Instance.ActionFinish = OnReadyGo;
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_OUT, 0.5f);

        OpenMenu(MENU_LIST.Menu_Main);
	}

    void OnReadyGo() {
        PopupReadyGo popup_ready = (PopupReadyGo)GetPopup(RaidManager.POPUP_LIST.Popup_ReadyGo);
        // Closing the ready popup starts the battle through BattleStart.
        popup_ready.ActionClose = BattleStart;
        OpenPopup(RaidManager.POPUP_LIST.Popup_ReadyGo);
    }

    void BattleStart(object obj) {
        // Sets is_play first; the main menu's OnBattle then sets is_battle, after which
        // RaidMenu_Main.Update applies the game speed each frame.
        RaidConfig.is_play = true;
        RaidMenu_Main menu = (RaidMenu_Main)GetMenu(RaidManager.MENU_LIST.Menu_Main);
        menu.OnBattle();
    }

    public static MENU_LIST lastMenu;
    /// <summary>
    /// Pausing stops both clocks. Resuming puts Defines.timeScale back to the chosen game speed,
    /// for example 3 at X3, and returns Time.timeScale to 1.
    /// </summary>
    void OnPause(bool is_pause) {
        RaidConfig.is_pause = is_pause;
        if (is_pause) {
            Defines.timeScale = 0;
            Time.timeScale = 0;
        }
        else {
            Defines.timeScale = (float)RaidConfig.game_speed;
            Time.timeScale = 1;
        }
    }

    private MENU_LIST currentMenu;
    void InitMenu() {
        // Menus are matched to MENU_LIST values by GameObject name, so each menu object must be
        // named exactly like its enum value.
        menuList.AddRange(MENU.GetComponentsInChildren<MenuBase>(true));
        EventManager.AddListener<MENU_LIST>(EVENT.MENU_OPEN, OpenMenu);
        EventManager.AddListener(EVENT.MENU_BACK, BackMenu);
    }

    MenuBase GetMenu(MENU_LIST menu) {
        return menuList.Find(x => x.name == menu.ToString());
    }

    void OpenMenu(MENU_LIST menu) {
        // currentMenu starts at NONE, the enum default, so OpenMenu(NONE) does nothing until
        // another menu has been opened.
        if (currentMenu == menu) {
            return;
        }
        MenuBase menuBase = GetMenu(menu);
        if (menuBase == null) {
            return;
        }
        menuBase.Open();

        // Only NONE and Menu_Main are recorded as lastMenu, and backspaceMenu is set only for
        // other menus.
        switch (menu) {
            case MENU_LIST.NONE:
            case MENU_LIST.Menu_Main:
                lastMenu = menu;
                KiwiDefines.backspaceMenu = false;
                break;
            default:
                KiwiDefines.backspaceMenu = true;
                break;
        }

        currentMenu = menu;
    }

    void CloseLastMenu() {
        if (currentMenu == MENU_LIST.NONE) {
            return;
        }

        // Closing from lastMenu goes to NONE; from any other menu it returns to lastMenu.
        if (currentMenu == lastMenu) {
            OpenMenu(MENU_LIST.NONE);
        }
        else {
            OpenMenu(lastMenu);
        }
    }

    void BackMenu() {
        OpenMenu(lastMenu);
    }

    void InitPopup() {
        OpenPopupList.Clear();
        popupList.AddRange(POPUP.GetComponentsInChildren<PopupBase>(true));
        EventManager.AddListener<POPUP_LIST>(EVENT.POPUP_OPEN, OpenPopup);
        EventManager.AddListener<PopupBase>(EVENT.POPUP_CLOSE, ClosePopup);
    }

    public PopupBase GetPopup(POPUP_LIST popup) {
        return popupList.Find(x => x.name == popup.ToString());
    }

    public void OpenPopup(POPUP_LIST popup) {
        PopupBase popupBase = GetPopup(popup);
        if (popupBase == null) {
            return;
        }

        // A popup that is already open is neither reopened nor moved to the end of the list.
        if (OpenPopupList.Contains(popupBase)) {
            return;
        }

        KiwiDefines.backspacePopup = true;
        popupBase.Open();
        // A non-overlap popup closes the other open non-overlap, unlocked popups and takes them
        // out of OpenPopupList.
        if (popupBase.isOverlap == false) {
            List<PopupBase> close_popup_list = OpenPopupList.FindAll(x => (x.isOverlap == false && x.isLock == false));
            if (close_popup_list != null) {
                for (int i = 0; i < close_popup_list.Count; ++i) {
                    OpenPopupList.Remove(close_popup_list[i]);
                    close_popup_list[i].Close();
                }
            }
        }

        if (!OpenPopupList.Contains(popupBase)) {
            OpenPopupList.Add(popupBase);
        }
    }

    void CloseLastPopup() {
        if (OpenPopupList.Count == 0) {
            return;
        }

        ClosePopup(OpenPopupList[OpenPopupList.Count - 1]);
    }

    public void ClosePopup(POPUP_LIST popup) {
        PopupBase popupBase = GetPopup(popup);
        if (popupBase == null) {
            return;
        }

        ClosePopup(popupBase);
    }

    public void ClosePopup(PopupBase popup) {
        // Only popups in OpenPopupList are closed; a locked popup stays open and stays in the
        // list.
        if (OpenPopupList.Count == 0) {
            return;
        }

        PopupBase open_popup = OpenPopupList.Find(x => x == popup);
        if (open_popup == null) {
            return;
        }

        if (open_popup.isLock == false) {
            OpenPopupList.Remove(open_popup);
            open_popup.Close();
        }

        // When the last popup closes, backspacePopup is cleared and the music volume goes back to
        // 1.
        if (OpenPopupList.Count == 0) {
            KiwiDefines.backspacePopup = false;
            KiwiDefines.SetVolumeMusic(1.0f);
        }
    }
}

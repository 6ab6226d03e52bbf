/*
 * Runs the lobby scene. It loads saved user data, collects every menu and popup under the MENU and
 * POPUP objects, and switches or stacks them on EventManager events or the Escape key. Menus are
 * exclusive, and a depth list plus lastMenu decide where back goes; popups sit in an ordered open
 * list whose last entry closes first. Each frame it advances saved play, server and countdown
 * timers, and a PlayFab server time sync adds any gap through RECOMING_TIME. It also grants store
 * purchases, chaining popups for the VIP package, and applies server title data such as versions,
 * coupons and bans.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LobbyManager : MonoBehaviour
{
    /// <summary>
    /// Each name other than NONE must equal the GameObject name of a MenuBase under MENU, because
    /// GetMenu matches x.name against ToString(). NONE is the default value of currentMenu, so the
    /// first OpenMenu call has no menu to close unless a child is named NONE.
    /// </summary>
    public enum MENU_LIST
    {
        NONE,
        Menu_Main,
        Menu_Tower,
        Menu_Hero,
        Menu_Ranking,
        Menu_Summon,
        Menu_Card,
        Menu_Raid,
        Menu_Equipments,
    }
    /// <summary>
    /// As with MENU_LIST, each name must match a PopupBase GameObject name under POPUP; a name with
    /// no match makes GetPopup return null.
    /// </summary>
    public enum POPUP_LIST
    {
        Popup_CPI,
        Popup_Option,
        Popup_GoldShop,
        Popup_GemShop,
        Popup_Coupon,
        Popup_Profile,
        Popup_Language,
        Popup_RateUs,
        Popup_Reward,
        Popup_ChangeName,
        Popup_DailyBonus,
        Popup_Mission,
        Popup_Privacy,
        Popup_SelectHero,
        Popup_SelectHeroName,
        Popup_TeamFormation,
        Popup_VIPPackage,
        Popup_EquipmentsInfo,
        Popup_UpgradeBag,
        Popup_ReturnHero,
        Popup_LevelUpHero,
        Popup_EvolutionHero,
        Popup_Evolution,
        Popup_Summon,
        Popup_RaidReset,
        Popup_Intro,
        Popup_UserInfo,
    }
    /// <summary>
    /// Keys sent through EventManager; Awake, InitMenu, InitPopup and InitPlayfab register the
    /// handlers, for example MENU_OPEN to OpenMenu, POPUP_LAST_CLOSE to CloseLastPopup and
    /// RECOMING_TIME to SyncPlayTime.
    /// </summary>
    public enum EVENT
    {
        POPUP_OPEN,
        POPUP_CLOSE,
        POPUP_LAST_CLOSE,
        MENU_OPEN,
        MENU_FADE_OPEN,
        MENU_BACK,
        POPUP_OPEN_CUSTOM,
        RECOMING_TIME,
        REWARD,
        POPUP_CPI,
    }

    static LobbyManager instance;
    public static LobbyManager Instance { get { return instance; } }

    public Camera camera_ui;


    public GameObject POPUP;
    public GameObject MENU;

    /// <summary>
    /// Popups now shown, in opening order; the last entry is the one Escape and POPUP_LAST_CLOSE
    /// close, and a locked popup stays listed.
    /// </summary>
    List<PopupBase> OpenPopupList = new List<PopupBase>();

    /// <summary>
    /// Every popup and menu found under POPUP and MENU, inactive ones included, gathered once in
    /// InitPopup and InitMenu.
    /// </summary>
    List<PopupBase> popupList = new List<PopupBase>();
    List<MenuBase> menuList = new List<MenuBase>();
    MENU_LIST currentMenu;
    /// <summary>
    /// Non-main menus opened since the last return to main, each at most once; CloseLastMenu picks
    /// the back target from its end.
    /// </summary>
    List<MENU_LIST> menu_depth = new List<MENU_LIST>();
    /// <summary>
    /// 특별히 돌아가는 메뉴
    /// </summary>
    public static MENU_LIST lastMenu = MENU_LIST.Menu_Main;

    /// <summary>
    /// Target menu kept from OpenFadeMenu until FadingMenu runs after the fade-in.
    /// </summary>
    MENU_LIST fade_menu;
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Runs every frame from Update. Any of the guards (scene still loading, loading screen,
    /// playing effect, touch disabled, notice popup showing) swallows the Escape press.
    /// </summary>
    void CheckQuit()
    {
        if (Kiwi_Scene.Instance != null)
        {
            //각각의 씬안에서 체크하는게 우선일때는 스킵해준다.
            //ex) 씬이 로드될때까지 기다림
            if (Kiwi_Scene.Instance.isLoaded == false)
            {
                return;
            }
        }
        // Unity reports the Android back button as KeyCode.Escape, so both arrive here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LoadingUI.isActive == true)
            {
                return;
            }
            if (KiwiDefines.isEffect == true)
            {
                return;
            }

            if (KiwiDefines.IsTouch == false)
            {
                return;
            }
            //Android back Button이 작동중일때는 무시
            //중복 일어나는 현상을 방지
            if (NoticePopup.IsActive == true)
            {
                return;
            }
            // Popups come first: one press closes only the newest popup, and the menu is touched
            // only once the open list is empty and backspaceMenu is set.
            if (OpenPopupList.Count > 0)
            {
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                CloseLastPopup();
                return;
            }
            else if (KiwiDefines.backspaceMenu == true)
            {
                KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Button);
                CloseLastMenu();
                return;
            }
        }
    }

    #region 백그라운드 진입시
    /// <summary>
    /// Handlers for the scene's AskQuit and CancelQuit events registered in Awake: the first
    /// schedules local notifications, the second cancels every pending one.
    /// </summary>
    void AskQuit()
    {
        KiwiDefines.AddNotification();
    }

    void CancelQuit()
    {
        Kiwi_Common.Instance.CancelAllLocalNotifications();
    }
    #endregion
    /// <summary>
    /// quit_time is stamped before Save so the saved data holds the moment the app closed.
    /// </summary>
    void OnApplicationQuit()
    {
        UserData.Instance.quit_time = Defines.GetTimeNow();
        UserData.Instance.Save("empty");
    }
    /// <summary>
    /// Order matters: instance is set first, user data is loaded before anything reads it, and
    /// InitPopup and InitMenu fill the lists before OpenMenu and the isOverlap lines look entries
    /// up.
    /// </summary>
    void Awake()
    {
        instance = this;
        UserData.Instance.Load();

        // Only iPhone builds keep the loaded is_privacy value; every other platform sets it to
        // true on each launch.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            UserData.Instance.is_privacy = true;
        }
        LobbyConfig.Init();


        EventManager.AddListener(Kiwi_Scene.EVENT.AskQuit, AskQuit);
        EventManager.AddListener(Kiwi_Scene.EVENT.CancelQuit, CancelQuit);



        // Frame rate and both time scales are reset on every lobby entry, whatever values earlier
        // scenes left.
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        Defines.timeScale = 1;
        KiwiDefines.touchThreshold(40);
        Kiwi_Camera.Instance.blurTarget1 = camera_ui;

        InitPopup();
        InitMenu();

        OpenMenu(MENU_LIST.Menu_Main);

        // The lobby starts with a 0.5 second fade-out; when it ends, FadeFinish initialises the
        // main menu.
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_OUT, 0.5f);
        Kiwi_ScreenFader.Instance.ActionFinish = () => { FadeFinish(); };

        if (KiwiDefines.isBGM == 1)
        {
            KiwiDefines.PlayMusic(LobbyConfig.music_name);
        }

        // These popups open on top of whatever is showing instead of closing other popups first;
        // see OpenPopup.
        GetPopup(POPUP_LIST.Popup_Language).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_RateUs).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_Reward).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_ChangeName).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_CPI).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_GemShop).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_GoldShop).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_EquipmentsInfo).isOverlap = true;
        GetPopup(POPUP_LIST.Popup_Coupon).isOverlap = true;


        // REWARD only displays a reward; the sender must already have added the currency, as
        // GetPurchaseReward does before broadcasting.
        EventManager.AddListener<Reward>(EVENT.REWARD, RewardItem);
        EventManager.AddListener<string>(Kiwi_Common.EVENT.PurchaseItemResult, ResponsePurchaseItemResult);
        EventManager.AddListener<double>(EVENT.RECOMING_TIME, SyncPlayTime);
      
        // is_banner is cleared by any purchase in GetPurchaseEffect, so buyers get no banner on
        // later launches.
        if (UserData.Instance.is_banner == true)
        {
            Kiwi_Admob.Instance.RefreshBanner();
        }
        else
        {
            Kiwi_Admob.Instance.RemoveBanner();
        }
    }

    /// <summary>
    /// Applies time that passed outside the app, as found by SyncServerTime. For addTime 60,
    /// total_time and interstitial_time grow by 60 while the video, raid and mission countdowns
    /// each drop by 60, as PlayTime would over those seconds; server_time itself is set by the
    /// caller.
    /// </summary>
    void SyncPlayTime(double addTime)
    {
        //서버시간
        UserData.Instance.total_time += addTime;
        //광고영상 시간
        UserData.Instance.video_time -= (float)addTime;
        //레이드 시간
        UserData.Instance.raid_remain_time -= (float)addTime;
        //미션 시간
        UserData.Instance.mssion_remain_time -= (float)addTime;
        //인터이셜 시간
        UserData.Instance.interstitial_time += (float)addTime;
    }


    /// <summary>
    /// Receives the SKU of a completed purchase; a SKU with no row in the cash shop table is
    /// ignored.
    /// </summary>
    void ResponsePurchaseItemResult(string sku)
    {
        ShopCashTable table = CSVData.ShopCashList.Find(x => x.GetSKU() == sku);
        if (table == null)
        {
            return;
        }
        GetPurchaseReward(table);
    }

    void GetPurchaseReward(ShopCashTable table)
    {
        //구매한 목록에 추가
        UserData.Instance.purchase_list.Add(table.GetSKU());
        // Every purchase records its SKU and applies ad removal and speed unlocks before any item
        // is granted.
        GetPurchaseEffect(table.GetID());

        switch (table.GetStore())
        {
            case ShopCashTable.Store_KIND.Shop:
                // Gems are added and saved before the REWARD broadcast, which only shows the
                // popup.
                UserData.Instance.gem += (int)table.ItemCount;
                UserData.Instance.Save("Purchase Reward");
                Reward reward = new Reward();
                reward.reward_count = (int)table.ItemCount;
                reward.kind = Reward.KIND.GEM;

                EventManager.Broadcast(EVENT.REWARD, reward);
                break;
            case ShopCashTable.Store_KIND.Package:
                // Packages are found by their shop ID equal to this cash shop row's ID; no match
                // grants nothing beyond the effects above.
                PackageTable package_table = CSVData.PackageList.Find(x => x.GetShopID() == table.GetID());
                if (package_table != null)
                {
                    GetVIPReward(package_table);
                }
                break;
        }
    }

    /// <summary>
    /// Acts only for the package with ID 0. Gems, gold and a new unit are credited and saved at
    /// once; the three popups that follow only show them.
    /// </summary>
    void GetVIPReward(PackageTable package_table_vip)
    {
        //VIP핵 구매시 
        if (package_table_vip.GetID() == 0)
        {
            UserData.Instance.gem += (int)package_table_vip.Gem;
            UserData.Instance.gold += (int)package_table_vip.Gold;


            UnitData vip_unit_data = UnitCenter.MakeUnit(4);
            UnitCenter.AddInventory(vip_unit_data);

            //타워에 넣어준다.
            int blank_slot_index = UnitCenter.FindTeamSlotBlankIndex(UnitCenter.TEAM_KIND.TOWER);
            // -1 means the tower team has no free slot, so the new unit stays in the inventory
            // only.
            if (blank_slot_index != -1)
            {
                UnitCenter.SetHeroSlot(UnitCenter.TEAM_KIND.TOWER, blank_slot_index, (int)vip_unit_data.unique_no);
            }

            UserData.Instance.Save("VIP Reward");
            //구매팝업 닫아준다.
            PopupVIPPackage popup = (PopupVIPPackage)GetPopup(POPUP_LIST.Popup_VIPPackage);
            if (popup.isActive == true)
            {
                popup.ClosePopup();
            }
            RewardVIP_1(vip_unit_data);

        }
    }

    /// <summary>
    /// VIP 영웅 뽑기를 통한 소환 REWARD
    /// </summary>
    void RewardVIP_1(UnitData pick)
    {
        // First step of the chain: the summon popup shows the single unit with blur on, and its
        // ActionClose leads to RewardVIP_2.
        List<UnitData> p_list = new List<UnitData>();
        p_list.Add(pick);
        PopupSummon popup = (PopupSummon)LobbyManager.Instance.GetPopup(POPUP_LIST.Popup_Summon);
        popup.is_blur = true;
        popup.SetSummonData(p_list, Reward.KIND.GEM, 1);
        popup.ActionClose = RewardVIP_2;
        EventManager.Broadcast(EVENT.POPUP_OPEN, POPUP_LIST.Popup_Summon);

    }
    /// <summary>
    ///VIP 소환 영웅 close REWARD - 팝업 adction하고 reward
    /// </summary>
    void RewardVIP_2(PopupBase popup)
    {
        // Second step: the summon popup's hook and blur are cleared so later summons behave
        // normally. The reward popup's close hook is set to RewardVIP_3 before RewardItem opens it
        // to show the gems.
        PopupSummon popup_summon = (PopupSummon)LobbyManager.Instance.GetPopup(POPUP_LIST.Popup_Summon);
        popup_summon.ActionClose = null;
        popup_summon.is_blur = false;

        PackageTable vip_table = CSVData.PackageList.Find(x => x.GetID() == PackageTable.ID_KIND.VIP);

        PopupReward open_popup = (PopupReward)GetPopup(POPUP_LIST.Popup_Reward);
        open_popup.ActionClose = RewardVIP_3;
        RewardItem(new Reward(Reward.KIND.GEM, (int)vip_table.Gem));
    }
    /// <summary>
    ///VIP 보상 close REWARD - 팝업 adction하고 reward
    /// </summary>
    void RewardVIP_3(PopupBase popup)
    {
        // Last step: clears the reward popup's hook so the chain ends, then shows the gold amount;
        // nothing is credited here.
        PackageTable vip_table = CSVData.PackageList.Find(x => x.GetID() == PackageTable.ID_KIND.VIP);

        PopupReward open_popup = (PopupReward)GetPopup(POPUP_LIST.Popup_Reward);
        open_popup.ActionClose = null;
        RewardItem(new Reward(Reward.KIND.GOLD, (int)vip_table.Gold));

    }
    #region 광고제거
    /// <summary>
    /// Every paid purchase turns off banner and interstitial ads. The switch raises game_speed to a
    /// floor for the bought item and never lowers it: buying GEM_2 at speed 5 leaves 5, and at
    /// speed 2 gives 3.
    /// </summary>
    void GetPurchaseEffect(ShopCashTable.ID_KIND id)
    {
        UserData.Instance.is_banner = false;
        UserData.Instance.is_interstitial = false;
        Kiwi_Admob.Instance.RemoveBanner();
        switch (id)
        {
            case ShopCashTable.ID_KIND.GEM_2:
                if (UserData.Instance.game_speed < 3)
                {
                    UserData.Instance.game_speed = 3;
                }
                break;
            case ShopCashTable.ID_KIND.GEM_3:
                if (UserData.Instance.game_speed < 4)
                {
                    UserData.Instance.game_speed = 4;
                }
                break;
            case ShopCashTable.ID_KIND.GEM_4:
                if (UserData.Instance.game_speed < 5)
                {
                    UserData.Instance.game_speed = 5;
                }
                break;
            case ShopCashTable.ID_KIND.GEM_5:
                if (UserData.Instance.game_speed < 6)
                {
                    UserData.Instance.game_speed = 6;
                }
                break;
            case ShopCashTable.ID_KIND.VIP:
                if (UserData.Instance.game_speed < 7)
                {
                    UserData.Instance.game_speed = 7;
                }
                break;
        }
    }
    #endregion
    /// <summary>
    /// Called once the opening fade-out ends; a prev_menu other than main is then opened directly,
    /// without a fade.
    /// </summary>
    void FadeFinish()
    {
        LobbyMenu_Main main = (LobbyMenu_Main)GetMenu(MENU_LIST.Menu_Main);
        main.Init();
        //스킬창에서 넘어오면 자동으로
        if (LobbyConfig.prev_menu != MENU_LIST.Menu_Main)
        {
            OpenMenu(LobbyConfig.prev_menu);
        }


    }
    void Update()
    {
        CheckQuit();
        PlayTime();

    }
    void Start()
    {
        InitPlayfab();
    }
    #region 플레이 서버시간 체크 

    /// <summary>
    /// Uses unscaled delta time, so these counters keep running whatever Time.timeScale is. Elapsed
    /// counters grow and the mission, video and raid countdowns shrink.
    /// </summary>
    void PlayTime()
    {
        UserData.Instance.server_time += Time.unscaledDeltaTime;

        UserData.Instance.interstitial_time += Time.unscaledDeltaTime;

        //내 플레이 시간 업데이트
        UserData.Instance.play_time += Time.unscaledDeltaTime;

        UserData.Instance.total_time += Time.unscaledDeltaTime;

        UserData.Instance.mssion_remain_time -= Time.unscaledDeltaTime;


        UserData.Instance.video_time -= Time.unscaledDeltaTime;
        UserData.Instance.raid_remain_time -= Time.unscaledDeltaTime;
    }

    #endregion

    #region 보상
    /// <summary>
    /// Shows the reward popup and refreshes the gem display and alert badges; it adds nothing to
    /// the user's balance.
    /// </summary>
    void RewardItem(Reward reward)
    {
        OpenPopup(POPUP_LIST.Popup_Reward);
        PopupReward popup = (PopupReward)GetPopup(POPUP_LIST.Popup_Reward);
        popup.SetReward(reward);
        EventManager.Broadcast(GemUI.EVENT.UPDATE);
        EventManager.Broadcast(NewAlert.EVENT.UPDATE);
    }
    #endregion 보상
    #region menu
    void InitMenu()
    {
        // Passing true includes inactive children, so closed menus are found too.
        menuList.AddRange(MENU.GetComponentsInChildren<MenuBase>(true));

        EventManager.AddListener<MENU_LIST>(EVENT.MENU_OPEN, OpenMenu);
        EventManager.AddListener<MENU_LIST>(EVENT.MENU_FADE_OPEN, OpenFadeMenu);
        EventManager.AddListener(EVENT.MENU_BACK, BackMenu);
    }

    void BackMenu()
    {
        CloseLastMenu();
    }

    public MenuBase GetMenu(MENU_LIST menu)
    {
        return menuList.Find(x => x.name == menu.ToString());
    }
    /// <summary>
    /// Fades in over 0.2 seconds, then FadingMenu swaps the menu while the screen is covered and
    /// fades out. ActionFinish is replaced each call, so a second call during the fade only changes
    /// which menu opens.
    /// </summary>
    void OpenFadeMenu(MENU_LIST menu)
    {
        fade_menu = menu;
        KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.MenuOpen);
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.2f);
        Kiwi_ScreenFader.Instance.ActionFinish = () => { FadingMenu(); };
    }
    void FadingMenu()
    {
        OpenMenu(fade_menu);
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_OUT, 0.2f);
    }

    /// <summary>
    /// A banned player is sent away before any switch, and reopening the current menu does nothing.
    /// The new menu opens before the old one closes, and lastMenu takes the menu being left.
    /// Example: Main, then Tower, then Hero gives menu_depth [Tower, Hero] and lastMenu Tower.
    /// </summary>
    void OpenMenu(MENU_LIST menu)
    {
        if (IsPlayerBan() == true)
        {
            return;
        }

        if (currentMenu == menu)
        {
            return;
        }
        MenuBase openMenu = GetMenu(menu);

        if (openMenu == null)
        {
            return;
        }
        openMenu.Open();
        //메인으로 이동할때 -
        if (menu == MENU_LIST.Menu_Main)
        {
            lastMenu = currentMenu;
            // backspaceMenu tells CheckQuit whether Escape may go back; it is off on main.
            KiwiDefines.backspaceMenu = false;
        }
        else
        {
            // menu_depth holds each non-main menu once, in opening order; back walks it.
            if (menu_depth.Contains(menu) == false)
            {
                menu_depth.Add(menu);
            }
            lastMenu = currentMenu;
            KiwiDefines.backspaceMenu = true;
        }
        MenuBase closeMenu = GetMenu(currentMenu);
        if (closeMenu != null)
        {
            closeMenu.Close();
        }

        currentMenu = menu;
    }
    /// <summary>
    /// Continuing Main, Tower, Hero: back from Hero finds lastMenu Tower, removes Hero and fades to
    /// Tower. Reopening Tower sets lastMenu to Hero, so back from Tower removes Tower, empties the
    /// list and fades to main.
    /// </summary>
    void CloseLastMenu()
    {

        if (currentMenu == MENU_LIST.Menu_Main)
        {
            return;
        }
        // When the menu being left is also lastMenu, the depth list is left untouched and the fade
        // goes straight to main.
        if (currentMenu == lastMenu)
        {

            OpenFadeMenu(MENU_LIST.Menu_Main);
        }
        else
        {

            menu_depth.Remove(currentMenu);
            // Back returns to the menu opened before this one; once no non-main menu is left in the
            // depth list, it falls through to main.
            if (menu_depth.Count <= 0)
            {
                lastMenu = MENU_LIST.Menu_Main;
            }
            else
            {
                lastMenu = menu_depth[menu_depth.Count - 1];
            }
            OpenFadeMenu(lastMenu);
        }
    }
    #endregion menu
    #region popup

    void InitPopup()
    {
        OpenPopupList.Clear();
        popupList.AddRange(POPUP.GetComponentsInChildren<PopupBase>(true));

        EventManager.AddListener<POPUP_LIST>(EVENT.POPUP_OPEN, OpenPopup);
        EventManager.AddListener<POPUP_LIST, string>(EVENT.POPUP_OPEN_CUSTOM, OpenPopupCustom);
        EventManager.AddListener<PopupBase>(EVENT.POPUP_CLOSE, ClosePopup);
        EventManager.AddListener(EVENT.POPUP_LAST_CLOSE, CloseLastPopup);
    }

    public PopupBase GetPopup(POPUP_LIST popup)
    {
        return popupList.Find(x => x.name == popup.ToString());
    }
    
     /// <summary>
     /// Returns false for an unknown name instead of failing; otherwise the popup's own isActive
     /// flag.
     /// </summary>
     public bool IsPopup(POPUP_LIST popup)
    {
        PopupBase popupBase = popupList.Find(x => x.name == popup.ToString());
        if (popupBase == null)
        {
            return false;
        }
        return popupBase.isActive;
    }


    public void OpenPopupCustom(POPUP_LIST popup, string custom)
    {
        // The custom string is handed over before Open runs, so the popup can use it while
        // opening.
        GetPopup(popup).SetCustom(custom);
        OpenPopup(popup);
    }

    /// <summary>
    /// An unknown or already open popup is ignored. Opening one lowers music to 0.7 and sets
    /// backspacePopup. A non-overlap popup first closes the open non-overlap, unlocked popups; an
    /// overlap one such as Reward stacks on top, so Escape closes it first.
    /// </summary>
    public void OpenPopup(POPUP_LIST popup)
    {
        PopupBase popupBase = GetPopup(popup);

        if (popupBase == null)
        {
            return;
        }
        if (OpenPopupList.Contains(popupBase))
        {

            return;
        }
        KiwiDefines.backspacePopup = true;
        KiwiDefines.SetVolumeMusic(0.7f);
        //중요 팝업이 아닐경우 기존에 열려있는 팝업을 모두 닫아 줍니다.
        if (popupBase.isOverlap == false)
        {
            // FindAll returns a new list, so ClosePopup can remove from OpenPopupList while this
            // loop runs.
            List<PopupBase> p_list = OpenPopupList.FindAll(x =>
                 x.isOverlap == false
                 && x.isLock == false);

            if (p_list != null)
            {
                for (int i = 0; i < p_list.Count; i++)
                {
                    ClosePopup(p_list[i]);
                }

            }

        }
        if (OpenPopupList.Contains(popupBase) == false)
        {
            OpenPopupList.Add(popupBase);
        }
        popupBase.Open();
    }
    /// <summary>
    /// Closes the newest entry; if that popup is locked nothing changes, and repeated presses stay
    /// on it.
    /// </summary>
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

        PopupBase popupBase = GetPopup(popup);
        if (popupBase == null)
        {
            return;
        }
        ClosePopup(popupBase);
    }
    /// <summary>
    /// Only popups in the open list are handled. When the list ends up empty, the music returns to
    /// the full volume OpenPopup lowered.
    /// </summary>
    public void ClosePopup(PopupBase popup)
    {
        if (OpenPopupList.Count == 0)
        {
            return;
        }
        PopupBase popupBase = OpenPopupList.Find(x => x == popup);
        if (popupBase == null)
        {
            return;
        }
        //LOCK이 걸리지 않은 팝업만 제거
        if (popupBase.isLock == false)
        {
            OpenPopupList.Remove(popupBase);
            popupBase.Close();
        }

        //마지막꺼 닫을때 trigger제거
        if (OpenPopupList.Count == 0)
        {
            KiwiDefines.backspacePopup = false;
            KiwiDefines.SetVolumeMusic(1f);
        }

    }
    #endregion popup

    #region Playfab
    /// <summary>
    /// Runs in Start, after every Awake. Besides registering listeners, it calls the login, account
    /// and name handlers directly so the current login state is used at once, then asks for server
    /// time.
    /// </summary>
    void InitPlayfab()
    {
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetTitleData, ResponseTitleData);
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetTitleNews, ResponseTitleNews);
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.Login, PlayfabLoginResult);

        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetAccountInfo, GetAccountInfo);
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.UpdateDisplayNameSuccess, GetAccountInfo);
        EventManager.AddListener<DateTime>(PlayFabBase.RESPONSE_EVENT.GetTime, GetServerTime);
        PlayfabLoginResult();

        GetAccountInfo();
        ChangeDefaultDisplayName();

        PlayFabBase.Instance.RequestGetTime();

    }
    /// <summary>
    /// Turns the DateTime into seconds counted from DateTime's zero point through its ticks, the
    /// unit server_time is kept in.
    /// </summary>
    void GetServerTime(DateTime time)
    {
        SyncServerTime(new TimeSpan(time.Ticks).TotalSeconds);
    }

    /// <summary>
    /// A stored server_time of at most 1000000 is replaced outright, so no gap is reported.
    /// Otherwise a server time ahead of the stored one is broadcast: stored 5000000 and server
    /// 5000060 give addTime 60. A server time behind the stored one changes nothing.
    /// </summary>
    void SyncServerTime(double server_time)
    {
        if (UserData.Instance.server_time <= 1000000)
        {
            UserData.Instance.server_time = server_time;
        }

        if (UserData.Instance.server_time < server_time)
        {
            //서버 시간보다 작을때
            double addTime = server_time - UserData.Instance.server_time;
            EventManager.Broadcast(EVENT.RECOMING_TIME, addTime);
            UserData.Instance.server_time = server_time;
        }
    }
    /// <summary>
    /// Also answers GetAccountInfo and UpdateDisplayNameSuccess responses; it copies the server
    /// name only in server-to-client mode and only when that name is not empty.
    /// </summary>
    void GetAccountInfo()
    {

        if (is_name_server_to_client == true)
        {
      
            if (string.IsNullOrEmpty(PlayFabBase.Instance.display_name))
            {
                return;
            }
            UserData.Instance.display_name = PlayFabBase.Instance.display_name;
        }

    }

    /// <summary>
    /// Direction used by GetAccountInfo and ChangeDefaultDisplayName: false pushes the local name
    /// to the server, true takes the server name.
    /// </summary>
    bool is_name_server_to_client = false;
    /// <summary>
    /// Needs a login. With false, the local name is uploaded only when it differs from the
    /// server's. With true and a platform login, an empty server name is filled with the game
    /// service player's name.
    /// </summary>
    void ChangeDefaultDisplayName()
    {
        if (PlayFabBase.Instance.IsLogin == false)
        {
            return;
        }
      
        if (is_name_server_to_client == false)
        {
            if (PlayFabBase.Instance.display_name == UserData.Instance.display_name)
            {
                return;
            }

             //클라 이름을 서버에 올리기
            PlayFabBase.Instance.RequestUpdateUserTitleDisplayName(UserData.Instance.display_name);
        }
        else
        {
            if (Kiwi_Platform.Instance.IsPlatformLogin() == true)
            {
                //기본값이 없고 유저의 플랫폼이 기본값이 있을경우
                if (string.IsNullOrEmpty(PlayFabBase.Instance.display_name) == true && SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player != null)
                {
                    //디폴트로 오리는 play serve naem으로
                    PlayFabBase.Instance.RequestUpdateUserTitleDisplayName(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.Name);
                }
            }
        }
       

        }

    /// <summary>
    /// Runs at Start and on every Login response; title data and news requests are answered through
    /// ResponseTitleData and ResponseTitleNews.
    /// </summary>
    void PlayfabLoginResult()
    {
        if (PlayFabBase.Instance.IsLogin == false)
        {
            return;
        }
        PlayFabBase.Instance.RequestGetTitleData();
        PlayFabBase.Instance.RequestGetTitleNews(10);

    }

    void ShowTitleNews()
    {
        if (PlayFabCenter.titleNewsList == null)
        {
            return;
        }
        //등록된 이벤트 날짜가 오늘, 또는 오늘 이전 날짜만 보여줍니다.
        for (int i = 0; i < PlayFabCenter.titleNewsList.Count; i++)
        {
            KiwiDefines.ShowTitleNews(PlayFabCenter.titleNewsList[i]);
        }
    }
    void ResponseTitleNews()
    {
        ShowTitleNews();
    }

    /// <summary>
    /// Each title data key is applied only when present, so a missing key leaves that setting as it
    /// was.
    /// </summary>
    void ResponseTitleData()
    {
        if (PlayFabCenter.titleDataList == null)
        {
            return;
        }
        // A minVersion above this client's version sends the player to the market and a blank
        // scene.
        float client_version = Kiwi_Common.Instance.client_version;

        if (PlayFabCenter.titleDataList.ContainsKey("Video") == true)
        {
            ServerData.SetVideo(PlayFabCenter.titleDataList["Video"]);
        }
        // Outside iPhone the coupon feature turns on whenever the Coupon key exists; on iPhone it
        // turns on below only when AppleReviewVersion differs from the client version.
        if (PlayFabCenter.titleDataList.ContainsKey("Coupon") == true)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                KiwiDefines.isActiveCoupon = true;
            }
            ServerData.SetCoupon(PlayFabCenter.titleDataList["Coupon"]);
        }
        if (PlayFabCenter.titleDataList.ContainsKey("minVersion") == true)
        {
            ServerData.SetMinVersion(PlayFabCenter.titleDataList["minVersion"]);
            if (ServerData.version > client_version)
            {
               KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_TitleNews_Update).YesFunction = GoTitle;
            }
        }

        if (PlayFabCenter.titleDataList.ContainsKey("BanList") == true)
        {
            ServerData.SetBanList(PlayFabCenter.titleDataList["BanList"]);

            // A listed PlayFab ID sets is_ban in user data; IsPlayerBan then shows the ban notice
            // and leaves the lobby, and the same check refuses later OpenMenu calls.
            if (ServerData.ban_list.playFabIds.Contains(PlayFabBase.Instance.PlayFabId))
            {
                UserData.Instance.is_ban = true;
                IsPlayerBan();
            }
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayFabCenter.titleDataList.ContainsKey("AppleReviewVersion") == true)
            {
                float apple_version = CSVData.ObjectToFloat(PlayFabCenter.titleDataList["AppleReviewVersion"]);
                if (apple_version != client_version)
                {
                    KiwiDefines.isActiveCoupon = true;
                }
            }
        }

        if (PlayFabCenter.titleDataList.ContainsKey("SpecialShop") == true)
        {
            ServerData.SetSpecialShop(PlayFabCenter.titleDataList["SpecialShop"]);
        }
    }

    /// <summary>
    /// Shows the ban notice and calls GoTitle every time it runs while is_ban is set, and returns
    /// the flag so OpenMenu can stop.
    /// </summary>
    bool IsPlayerBan()
    {
        if (UserData.Instance.is_ban == true)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Player_Ban);
            GoTitle();
        }
        return UserData.Instance.is_ban;
    }

    /// <summary>
    /// The optional parameter lets it serve as the notice popup's YesFunction as well as a plain
    /// call.
    /// </summary>
    void GoTitle(object obj=null)
    {
        Kiwi_Common.Instance.OpenMarket();
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneBlank);
    }
    #endregion Playfab

}

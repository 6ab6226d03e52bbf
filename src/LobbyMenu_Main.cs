/*
 * Drives the lobby's main screen: a hub of buttons that open other menus or popups, plus a
 * best-floor label and two buttons whose visibility is computed from tables and user data. The two
 * computed buttons are the daily bonus button and the VIP offer button. Awake picks a random
 * weather effect; the rain sound is started on Open and stopped on Close or when the object is
 * disabled. Start wires every button to ClickButton and subscribes to login and achievement
 * events. Init runs the entry flow: a player with no heroes is led through a chain of popups, and
 * others may get the daily bonus or the one-time rating prompt.
 */
using System;
using UnityEngine;

public class LobbyMenu_Main : MenuBase
{
    public enum ENVIRONMENT_KIND
    {
        NORMAL,
        RAIN,
        SNOW
    };

    public GameObject btn_option;
    public GameObject btn_vip;
    public GameObject btn_tower;
    public GameObject btn_raid;
    public GameObject btn_profile;
    public GameObject btn_achievement;
    public GameObject btn_dailybonus;
    public GameObject btn_hero;
    public GameObject btn_summon;
    public GameObject btn_rank;
    public GameObject btn_card;
    public GameObject btn_mission;
    public GameObject btn_equipments;
    public UILabel lb_best_floor;

    public GameObject go_snow;
    public GameObject go_rain;

    ENVIRONMENT_KIND environment = ENVIRONMENT_KIND.RAIN;

    public override void Close()
    {
        base.Close();

        // Only the rain effect has a sound, so it is stopped only when rain was chosen.
        if (go_rain.activeSelf)
            KiwiDefines.StopSFX(KiwiDefines.SFX_NAME.Rain);
    }
    private void OnDisable()
    {
        // Also stops the rain sound when the object is disabled without going through Close.
        if (go_rain.activeSelf)
            KiwiDefines.StopSFX(KiwiDefines.SFX_NAME.Rain);
    }

    public override void Open()
    {
        base.Open();

        if (go_rain.activeSelf)
            KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Rain);
        
        GetLeaderBoardAround();

        // Achievements load only after the platform login is done; otherwise LoginPlatformComplete
        // loads them when that login completes.
        if (Kiwi_Platform.Instance.IsPlatformLogin())
        {
            Kiwi_Platform.Instance.LoadAchievements();
        }

        UpdateUI();
        UpdateVIP();

        EventManager.Broadcast(Background.EVENT.CHANGE, Background.KIND.L_MAIN);

        CheckDailyButton();
    }

    void CheckDailyButton()
    {
        // The bonus button shows only while the daily bonus table has a row whose Index equals the
        // user's daily day count; past the last row it is hidden.
        int day = (int)(UserData.Instance.daily_get_day);
        DailyBonusTable daily_table = CSVData.DailyBonusList.Find(x => x.Index == day);
        btn_dailybonus.SetActive(daily_table != null);
    }

    private void Awake()
    {
        // Random.Range with int bounds excludes the upper bound, so kind is 0, 1 or 2 with equal
        // odds; NORMAL turns on neither effect.
        int kind = UnityEngine.Random.Range(0, Enum.GetValues(typeof(ENVIRONMENT_KIND)).Length);
        go_rain.SetActive(kind == (int)ENVIRONMENT_KIND.RAIN);
        go_snow.SetActive(kind == (int)ENVIRONMENT_KIND.SNOW);
    }

    void Start()
    {
        // Every button shares ClickButton, which tells them apart by reference.
        UIEventListener.Get(btn_vip).onClick = ClickButton;
        UIEventListener.Get(btn_option).onClick = ClickButton;
        UIEventListener.Get(btn_tower).onClick = ClickButton;
        UIEventListener.Get(btn_raid).onClick = ClickButton;
        UIEventListener.Get(btn_profile).onClick = ClickButton;
        UIEventListener.Get(btn_achievement).onClick = ClickButton;
        UIEventListener.Get(btn_dailybonus).onClick = ClickButton;
        UIEventListener.Get(btn_hero).onClick = ClickButton;
        UIEventListener.Get(btn_summon).onClick = ClickButton;
        UIEventListener.Get(btn_rank).onClick = ClickButton;
        UIEventListener.Get(btn_card).onClick = ClickButton;
        UIEventListener.Get(btn_mission).onClick = ClickButton;
        UIEventListener.Get(btn_equipments).onClick = ClickButton;

        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.Login, LoginPlayfab);
        EventManager.AddListener(Kiwi_Platform.EVENT.LoginComplete, LoginPlatformComplete);
        EventManager.AddListener(Kiwi_Platform.EVENT.LoadAchievementsComplete, LoadAchievementsComplete);
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.GetLeaderBoardAround, GetLeaderBoardAround);

        // If the login finished before this listener was added, the UI is updated now instead of
        // waiting for the event.
        if (PlayFabBase.Instance.IsLogin)
        {
            LoginPlayfab();
        }
    }

    void LoginPlayfab()
    {
        UpdateUI();
    }

    void LoginPlatformComplete()
    {
        Kiwi_Platform.Instance.LoadAchievements();
    }

    void LoadAchievementsComplete()
    {
    }

    void UpdateUI()
    {
        lb_best_floor.text = string.Format("{0}F", UserData.Instance.best_floor);
    }

    void Update()
    {
        // The VIP button is checked again every frame, so it appears and disappears as total_time
        // crosses the package window.
        UpdateVIP();
    }

    void UpdateVIP()
    {
        PackageTable vip = CSVData.PackageList.Find(x => x.GetID() == PackageTable.ID_KIND.VIP);
        // If either the VIP package row or the VIP shop row is missing, the method returns and
        // leaves the button as it was.
        if (vip == null)
            return;

        bool is_time = true;
        // The window is inclusive: with StartTime 100 and EndTime 200, the button can show for any
        // total_time from 100 through 200.
        if (vip.StartTime > UserData.Instance.total_time || vip.EndTime < UserData.Instance.total_time)
            is_time = false;

        ShopCashTable shop_cash = CSVData.ShopCashList.Find(x => x.GetID() == ShopCashTable.ID_KIND.VIP);
        if (shop_cash == null)
            return;

        // A VIP product that was already bought hides the button, even inside the window.
        if (UserData.Instance.purchase_list.Contains(shop_cash.GetSKU()))
            is_time = false;

        btn_vip.SetActive(is_time);
    }

    public void Init()
    {
        // A player with no heroes is sent to hero selection; ClosePopup then chains the naming
        // popup and the intro popup after it.
        if (UserData.Instance.unit_inventory.Count == 0)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_SelectHero);
            PopupSelectHero popup = (PopupSelectHero)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_SelectHero);
            popup.ActionClose = ClosePopup;
        }
        else
        {
            // When the lobby is entered automatically, none of these popups is shown.
            if (LobbyConfig.is_auto_enter == false)
            {
                if (LobbyConfig.IsActiveDailyBonus())
                {
                    EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_DailyBonus);
                }
                else if (UserData.Instance.is_review == false)
                {
                    // The flag is set and saved before the rating popup opens, so the prompt
                    // appears only once.
                    UserData.Instance.is_review = true;
                    UserData.Instance.Save("empty", true);

                    EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_RateUs);
                }
            }
        }
    }

    void ClosePopup(PopupBase popup_base)
    {
        // Unity objects convert to bool, so each branch runs only when the closed popup is of that
        // type.
        if(popup_base as PopupSelectHero)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_SelectHeroName);
            PopupSelectHeroName popup = (PopupSelectHeroName)LobbyManager.Instance.GetPopup(LobbyManager.POPUP_LIST.Popup_SelectHeroName);
            popup.ActionClose = ClosePopup;
        }
        else if (popup_base as PopupSelectHeroName)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Intro);
        }
    }

    void GetLeaderBoardAround()
    {
    }

    void ClickButton(GameObject go)
    {
        if (go == btn_option)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Option);
        }
        else if(go == btn_profile)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Profile);
        }
        else if(go == btn_rank)
        {
            // The ranking menu opens only after privacy consent; otherwise the privacy popup is
            // shown.
            if (UserData.Instance.is_privacy)
            {
                EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Ranking);
            }
            else
            {
                EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Privacy);
            }
        }
        else if(go == btn_dailybonus)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_DailyBonus);
        }
        else if (go == btn_mission)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Mission);
        }
        else if (go == btn_hero)
        {
            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Hero);
        }
        else if (go == btn_raid)
        {
            // Raids need at least one key; with zero or fewer keys a notice is shown and nothing
            // opens.
            if (UserData.Instance.key <= 0)
            {
                KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_Raid_WantKey);
                return;
            }

            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Raid);
        }
        else if (go == btn_card)
        {
            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Card);
        }
        else if (go == btn_summon)
        {
            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Summon);
        }
        else if(go == btn_equipments)
        {
            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Equipments);
        }
        else if(go == btn_tower)
        {
            EventManager.Broadcast(LobbyManager.EVENT.MENU_FADE_OPEN, LobbyManager.MENU_LIST.Menu_Tower);
        }
        else if(go == btn_vip)
        {
            EventManager.Broadcast(LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_VIPPackage);
        }
        else if(go == btn_achievement)
        {
            // Achievements open in the platform's own UI instead of a lobby popup.
            Kiwi_Platform.Instance.ShowAchievementsUI();
        }
    }
}

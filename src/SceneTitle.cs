/*
 * Runs the title screen's startup. Awake loads table data and audio settings. Start checks the
 * bundle identifier and the server version, sends offline players to the lobby, and otherwise logs
 * in to PlayFab, either directly or after a platform login. LoadGame then fetches the cloud save
 * and keeps it when its save_version is newer. The loading screen's delayed hide and LoadGame both
 * call FadeInScene, which is_fadein limits to one fade before the lobby opens.
 */
using BonsaiFramework;
using UnityEngine.SceneManagement;
using UnityEngine;
using JsonFx.Json;

public class SceneTitle : SceneBase 
{
    /// <summary>
    /// Set by the first FadeInScene call, so the second path cannot start another fade.
    /// </summary>
    bool is_fadein = false;
	
    public Camera camera_ui;
		
    public override void Awake()
    {
        base.Awake();
        CSVData.LoadDataAll();
        ServerData.InitVideo();

        KiwiDefines.SetVolumeMusic(KiwiDefines.isBGM);
        KiwiDefines.SetVolumeSFX(KiwiDefines.isSFX);
    }

    void Start () 
	{
        Kiwi_Camera.Instance.blurTarget1 = camera_ui;
            
        // A mismatched bundle identifier shows an ad and a store popup and stops startup before
        // user data is initialized.
        if(!CheckBundleIdentifier())        
        {
            Kiwi_Admob.Instance.ShowInterstisialsBanner();
            NoticePopup.Instance.Open(NoticePopup.TYPE.Confirm, "Download the game from the App Store.").YesFunction = GoStore;
            return;    
        }
        
        Init();
        
        // A newer server version halts startup with an update popup whose confirm button opens the
        // store.
        if(ServerData.version > Kiwi_Common.Instance.client_version)
        {
            KiwiDefines.Popup(NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Lobby_TitleNews_Update).YesFunction = GoStore;
            return;    
        }
        else if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Offline players go straight to the lobby with no login and no cloud load.
            KiwiDefines.Go(Kiwi_Scene.SceneName.SceneLobby);
            return;
        } 
		
        LoginPlatform();
    }
    
    bool CheckBundleIdentifier() 
    {
        return Application.bundleIdentifier == Kiwi_Common.Instance.bundleIdentifier;
    }

    void GoStore(object obj)
    {
        Kiwi_Common.Instance.OpenMarket();
    }

    void Init()
    {
        UserData.Instance.Init();
    }

    void LoginPlatform()
    {
        EventManager.AddListener(LoadingUI.EVENT.DELAY_HIDE, DelayHide);
        EventManager.Broadcast(LoadingUI.EVENT.SHOW);
        // The GOOGLE server, and every non-mobile build, log in to PlayFab directly; other mobile
        // setups log in to the platform first.
        if(PlayFabBase.Instance.server == PlayFabBase.SERVER.GOOGLE || !Defines.IsMobile)
        {
            EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.Login, ResponsePlayfabLogin);
            PlayFabBase.Instance.Login();
            return;
        }
		
        Kiwi_Platform.Instance.ActionLogin = ActionPlatformLogin;
        Kiwi_Platform.Instance.Login();
    }
	
	void DelayHide()
	{
		FadeInScene();
	}

    /// <summary>
    /// The is_login result is not checked; the PlayFab login is tried either way.
    /// </summary>
    void ActionPlatformLogin(bool is_login)
    {
        EventManager.AddListener(PlayFabBase.RESPONSE_EVENT.Login, ResponsePlayfabLogin);
        PlayFabBase.Instance.Login();
    }

    void ResponsePlayfabLogin()
    {
        EventManager.Broadcast(LoadingUI.EVENT.HIDE);
        if(PlayFabBase.Instance.IsLogin)
        {
            LoadPlayFab();
        }
        else
        {
            // Failure shows only a popup, and no data is loaded.
            NoticePopup.Instance.Open(NoticePopup.TYPE.Confirm, "Login Error.");            
        }    
    }

    void LoadPlayFab()
    {
        EventManager.AddListener<string>(PlayFabManager.RESPONSE_EVENT_CUSTOM.LoadGame, LoadGame);

        PlayFabUserData data = new PlayFabUserData();
        data.cmd = "user_load";
        data.key = KiwiDefines.SaveKey;

        PlayFabBase.Instance.RequestGetUserData(data);
    }

    void LoadGame(string data)
    {
        // An empty response skips loading and goes straight to the fade.
        if(!string.IsNullOrEmpty(data))
        {
            SaveData save_data = JsonReader.Deserialize<SaveData>(data);
            UserData.Instance.Load();
            // The cloud data is saved through UserData only when its save_version is newer than
            // the one Load produced.
            if(save_data.save_version > UserData.Instance.save_version)
            {
                UserData.Instance.Save(data, "LoadGame");
            }
        }

        FadeInScene();
    }

    void FadeInScene()
    {    
        if(is_fadein)
            return;

        is_fadein = true;
        Kiwi_ScreenFader.Instance.ActionFinish = FinishFadeInScene;
        Kiwi_ScreenFader.Instance.Play(Kiwi_ScreenFader.KIND.FADE_IN, 0.5f);        
    }

    void FinishFadeInScene()
    {
        // The lobby opens on its main menu.
        LobbyConfig.prev_menu = LobbyManager.MENU_LIST.Menu_Main;
        KiwiDefines.Go(Kiwi_Scene.SceneName.SceneLobby);
    }
}

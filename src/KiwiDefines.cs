using System;
using UnityEngine;

/// <summary>
/// Game-wide settings and shortcuts: localized text, notices, scene changes, sound, the back-key
/// flags and the player's sound settings.
/// </summary>
public static class KiwiDefines
{
    public enum SFX_NAME
    {
        BlessAutoUP,
        BlessUP,
        Button,
        EnemyAttack,
        EnterTower,
        Error,
        EvolutionFail,
        EvolutionSuccess,
        LevelUp,
        MenuOpen,
        NextFloor,
        PopupClose,
        PopupOpen,
        Rain,
        RewardGold,
        RewardKey,
        Summon,
        SummonClick,
        SummonElectric,
        Sword,
    }

    /// <summary>
    /// Keys of the localization table (Resources/CSV/Localization).
    /// </summary>
    public enum CSV
    {
        Base_Quit,
        Title_GameName,
        Game_Rebirth_WantGem,
        Lobby_Card_ClosePortal_Click_Fail,
        Lobby_Card_ClosePortal_Click_Success,
        Lobby_Class_Warrior,
        Lobby_Class_Wizard,
        Lobby_Class_Rogue,
        Lobby_Class_Knight,
        Lobby_Evolution_Max,
        Lobby_Evolution_WantLevelMax,
        Lobby_Main_Equipments,
        Lobby_Player_Ban,
        Lobby_Raid_LowKey,
        Lobby_Raid_WantHero,
        Lobby_Raid_WantKey,
        Lobby_Return_LastOne,
        Lobby_ShopGem_Tip_Android,
        Lobby_ShopGem_Tip_iOS,
        Lobby_Sort_LAST,
        Lobby_Sort_LEVEL,
        Lobby_Sort_STAR,
        Lobby_Sort_GRADE,
        Lobby_Sort_HP,
        Lobby_Sort_ATK,
        Lobby_Sort_SPD,
        Lobby_Sort_DEF,
        Lobby_Summon_WantBag,
        Lobby_TitleNews_Update,
        Lobby_Tower_SelectFirst,
        Lobby_Translate_Donate,
        Lobby_Translate_Mail1,
        Lobby_Translate_Mail2,
        Lobby_Translate_Mail3,
        Lobby_Translate_Mail4,
        Lobby_WantGem,
        Lobby_WantGold,
        Notification_Raid,
        Notification_Video,
    }

    /// <summary>
    /// Statistic names on the server; the enum name is sent.
    /// </summary>
    public enum LEADER_BOARD
    {
        TopFloor,
        TopBoss,
        TopBossDamage,
    }

    public static readonly string SaveKey = "UserData";

    /// <summary>
    /// Set while a screen effect plays; the back key waits for it.
    /// </summary>
    public static bool isEffect = false;
    /// <summary>
    /// Set while a menu other than the main one is open.
    /// </summary>
    public static bool backspaceMenu = false;
    /// <summary>
    /// Set while any popup is open.
    /// </summary>
    public static bool backspacePopup = false;
    public static bool isActiveCoupon = false;
    public static float root_scale = 1f;

    public static bool IsTouch { get { return true; } }

    /// <summary>
    /// The drag distance, in pixels, below which a touch counts as a tap. Nothing here tells a drag
    /// from a tap, so it is not kept.
    /// </summary>
    public static void touchThreshold(int threshold)
    {
    }

    #region 설정
    /// <summary>
    /// Music on (1) or off (0), kept in PlayerPrefs.
    /// </summary>
    public static int isBGM
    {
        get { return PlayerPrefs.GetInt("isBGM", 1); }
        set
        {
            PlayerPrefs.SetInt("isBGM", value);
            PlayerPrefs.Save();
            if (sound != null)
                sound.UpdateVolume();
        }
    }

    /// <summary>
    /// Sound effects on (1) or off (0), kept in PlayerPrefs.
    /// </summary>
    public static int isSFX
    {
        get { return PlayerPrefs.GetInt("isSFX", 1); }
        set
        {
            PlayerPrefs.SetInt("isSFX", value);
            PlayerPrefs.Save();
            if (sound != null)
                sound.UpdateVolume();
        }
    }
    #endregion

    #region 사운드
    static SoundPlay sound;

    /// <summary>
    /// The persistent sound object, made on first use and again if it was destroyed.
    /// </summary>
    static SoundPlay Sound
    {
        get
        {
            if (sound == null)
                sound = SoundPlay.Create();
            return sound;
        }
    }

    public static void PlayMusic(string name)
    {
        Sound.PlayMusic(Resources.Load<AudioClip>("Sounds/BGM/" + name));
    }

    /// <summary>
    /// Plays one track of the playlist folder Sounds/BGM/name at random, or the single track of
    /// that name when there is no such folder.
    /// </summary>
    public static void PlayMusicPlaylist(string name)
    {
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Sounds/BGM/" + name);
        if (clips.Length == 0)
        {
            PlayMusic(name);
            return;
        }
        Sound.PlayMusic(clips[UnityEngine.Random.Range(0, clips.Length)]);
    }

    public static void StopMusic(float fade_time)
    {
        Sound.StopMusic(fade_time);
    }

    /// <summary>
    /// Music volume 0..1; it is heard only while isBGM is 1.
    /// </summary>
    public static void SetVolumeMusic(float volume)
    {
        Sound.SetVolumeMusic(volume);
    }

    /// <summary>
    /// Effect volume 0..1; it is heard only while isSFX is 1.
    /// </summary>
    public static void SetVolumeSFX(float volume)
    {
        Sound.SetVolumeSFX(volume);
    }

    /// <summary>
    /// The rain loops until StopSFX; every other effect plays once.
    /// </summary>
    public static void PlaySFX(SFX_NAME name)
    {
        Sound.PlaySFX(name, Resources.Load<AudioClip>("Sounds/SFX/" + name.ToString()), name == SFX_NAME.Rain);
    }

    public static void StopSFX(SFX_NAME name)
    {
        Sound.StopSFX(name);
    }
    #endregion

    #region 로컬라이즈 / 알림
    public static string GetLocalization(CSV key)
    {
        return Localization.Get(key.ToString());
    }

    public static string GetLocalization(string key)
    {
        return Localization.Get(key);
    }

    public static NoticeInfo Popup(NoticePopup.TYPE type, CSV key)
    {
        return NoticePopup.Instance.Open(type, GetLocalization(key));
    }

    /// <summary>
    /// Shows a news item of the title as a notice, unless it is dated later than now.
    /// </summary>
    public static void ShowTitleNews(TitleNewsItem news)
    {
        if (news.Timestamp > DateTime.UtcNow)
            return;

        NoticePopup.Instance.Open(NoticePopup.TYPE.Confirm, string.Format("{0}\n{1}", news.Title, news.Body));
    }

    /// <summary>
    /// Reminders for when the player leaves: the end of the running raid window and the next free
    /// video. Earlier reminders are replaced.
    /// </summary>
    public static void AddNotification()
    {
        Kiwi_Common.Instance.CancelAllLocalNotifications();

        string title = GetLocalization(CSV.Title_GameName);
        if (UserData.Instance.raid_remain_time > 0)
        {
            Kiwi_Common.Instance.ScheduleLocalNotification(title, GetLocalization(CSV.Notification_Raid), (int)UserData.Instance.raid_remain_time);
        }
        if (UserData.Instance.video_time > 0)
        {
            Kiwi_Common.Instance.ScheduleLocalNotification(title, GetLocalization(CSV.Notification_Video), (int)UserData.Instance.video_time);
        }
    }
    #endregion

    public static void Go(Kiwi_Scene.SceneName scene)
    {
        Kiwi_Scene.Instance.Go(scene);
    }

    /// <summary>
    /// UI images under Resources/Images/Common, e.g. the game speed icons.
    /// </summary>
    public static Sprite GetResourceSprite(string name)
    {
        return Resources.Load<Sprite>("Images/Common/" + name);
    }
}

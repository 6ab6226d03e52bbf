/*
 * Holds server-delivered settings in static fields and parses each one from a JSON string with
 * JsonFx. Every setter treats a null or empty string as a reset: it clears a collection, nulls an
 * object, or restores the default ad provider order through InitVideo. SetMinVersion also derives
 * the required version for the running platform from the parsed table.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class ServerData
{
    /// <summary>
    /// Set only by SetMinVersion when the platform has an entry; otherwise it keeps its previous
    /// value.
    /// </summary>
    public static int version = 0;
    public static Dictionary<string, int> coupon = new Dictionary<string, int>();
    public static Dictionary<string, int> min_version = new Dictionary<string, int>();
    public static List<KiwiVideo.KIND> video = new List<KiwiVideo.KIND>();
    public static UserBanList ban_list = null;
    public static SpeicalShopItem special_shop = null;

    public static void InitVideo()
    {
        // An existing provider list wins, and the default order applies only to an empty list,
        // which is why SetVideo clears the list first.
        if (ServerData.video.Count > 0)
        {
            return;
        }
        KiwiVideo defaultValue = new KiwiVideo();
        defaultValue.kind = new List<KiwiVideo.KIND>();
        defaultValue.kind.Add( KiwiVideo.KIND.UnityAds );
        defaultValue.kind.Add( KiwiVideo.KIND.AppLovin );
        defaultValue.kind.Add( KiwiVideo.KIND.AdColony );
        ServerData.video = defaultValue.kind;
    }

    public static void SetVideo(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            ServerData.video.Clear();
            ServerData.InitVideo();
            return;
        }
        KiwiVideo toData = null;
        try
        {
            toData = JsonReader.Deserialize<KiwiVideo>(data);
        }
        catch { }
        // Bad or unreadable JSON, or JSON without the provider list, leaves the current provider
        // order unchanged.
        if (toData == null || toData.kind == null)
        {
            return;
        }

        ServerData.video = toData.kind;
    }

    public static void SetCoupon( string data )
    {
        if (string.IsNullOrEmpty(data))
        {
            ServerData.coupon.Clear();
            return;
        }
        // Unlike the other setters, a parse failure here is not caught and reaches the caller.
        ServerData.coupon = JsonReader.Deserialize<Dictionary<string, int>>(data);
    }

    public static void SetMinVersion(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            ServerData.min_version.Clear();
            return;
        }
        ServerData.min_version = JsonReader.Deserialize<Dictionary<string, int>>(data);

        RuntimePlatform platform = Application.platform;
        // Runs in the Windows editor use the Android entry. Keys are RuntimePlatform names such as
        // "IPhonePlayer".
        if (Application.platform == RuntimePlatform.WindowsEditor) {
      platform = RuntimePlatform.Android;
    }

        if( min_version.ContainsKey(platform.ToString()))
        {
            ServerData.version = ServerData.min_version[platform.ToString()];
        }
    }

    public static void SetBanList(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            ServerData.ban_list = null;
            return;
        }
        // A failed parse keeps the previous list instead of clearing it.
        try {
            ServerData.ban_list = JsonFx.Json.JsonReader.Deserialize<UserBanList>(data);
        }
        catch { }
    }

    public static void SetSpecialShop(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            ServerData.special_shop = null;
            return;
        }
        // As with the ban list, a bad payload leaves the last special shop in place.
        try
        {
            ServerData.special_shop = JsonFx.Json.JsonReader.Deserialize<SpeicalShopItem>(data);
        }
        catch { }
    }
}

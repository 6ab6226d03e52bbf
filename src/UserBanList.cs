using System.Collections.Generic;

/// <summary>
/// The title data "BanList": PlayFab ids that may not play.
/// </summary>
public class UserBanList
{
    public List<string> playFabIds = new List<string>();
}

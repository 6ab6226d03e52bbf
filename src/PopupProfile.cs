/*
 * Fills the profile labels from UserData each time the popup opens, and again whenever the name
 * popup it launches closes, so the shown values follow the stored ones.
 */
using UnityEngine;

/// <summary>
/// Shows the player's name and the stats the game counts; the name can be changed from here.
/// </summary>
public class PopupProfile : PopupBase
{
	public GameObject btn_close;
	public GameObject btn_change_name;
	public UILabel lb_name;
	public UILabel lb_best_floor;
	public UILabel lb_total_gold;
	public UILabel lb_monster_count;
	public UILabel lb_challenge_count;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_change_name).onClick = ClickChangeName;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		UpdateUI ();
	}

	void ClickChangeName (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		// Popup_ChangeName overlaps this one; its close refreshes the name shown here.
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_ChangeName);
		// The name popup is fetched after the open broadcast, and assigning ActionClose replaces
		// any handler set before, so repeated clicks still give one refresh per close.
		PopupChangeName popup = (PopupChangeName)LobbyManager.Instance.GetPopup (LobbyManager.POPUP_LIST.Popup_ChangeName);
		popup.ActionClose = CloseChangeName;
	}

	/// <summary>
	/// Refreshes every label, not just the name.
	/// </summary>
	void CloseChangeName (PopupBase popup)
	{
		UpdateUI ();
	}

	void UpdateUI ()
	{
		lb_name.text = UserData.Instance.display_name;
		// A best_floor of 12 shows as "12F".
		lb_best_floor.text = string.Format ("{0}F", (int)UserData.Instance.best_floor);
		lb_total_gold.text = Defines.ReplacePrice ((long)UserData.Instance.stats_totalgold);
		lb_monster_count.text = Defines.ReplacePrice ((int)UserData.Instance.stats_monster_count);
		lb_challenge_count.text = Defines.ReplacePrice ((int)UserData.Instance.stats_challenge_count);
	}
}

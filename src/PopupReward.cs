using UnityEngine;

/// <summary>
/// Shows what a reward gave: its kind and count.
/// </summary>
public class PopupReward : PopupBase
{
	public GameObject btn_close;
	public UILabel lb_kind;
	public UILabel lb_count;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	/// <summary>
	/// LobbyManager opens the popup first and sets the reward after, so a second reward while it
	/// is open replaces the one shown.
	/// </summary>
	public void SetReward (Reward reward)
	{
		lb_kind.text = reward.kind.ToString ();
		lb_count.text = string.Format ("x{0}", Defines.ReplacePrice (reward.reward_count));
	}
}

using UnityEngine;

/// <summary>
/// Offered when the tower team falls: rebirth for gems (while rebirths remain) or give up.
/// is_rebirth tells the close handler which was chosen; closing any other way counts as giving up.
/// </summary>
public class PopupDefeat : PopupBase
{
	public const int rebirth_max = 5;

	public bool is_rebirth = false;

	public GameObject btn_rebirth;
	public GameObject btn_giveup;

	public UILabel lb_rebirth_gem;
	public UILabel lb_rebirth_count;

	void Start ()
	{
		UIEventListener.Get (btn_rebirth).onClick = ClickRebirth;
		UIEventListener.Get (btn_giveup).onClick = ClickGiveUp;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		is_rebirth = false;

		lb_rebirth_gem.text = string.Format ("x{0}", (int)GameConfig.rebirth_gem);
		// Rebirths left in this run, e.g. "4 / 5" after one rebirth.
		lb_rebirth_count.text = string.Format ("{0} / {1}", rebirth_max - (int)GameConfig.rebirth_count, rebirth_max);
	}

	/// <summary>
	/// Only the gems are taken here; rebirth_count rises in FloorUI.OnRebirth when the team is
	/// revived.
	/// </summary>
	void ClickRebirth (GameObject go)
	{
		if (UserData.Instance.gem < GameConfig.rebirth_gem)
		{
			KiwiDefines.Popup (NoticePopup.TYPE.Confirm, KiwiDefines.CSV.Game_Rebirth_WantGem);
			return;
		}

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		UserData.Instance.gem -= GameConfig.rebirth_gem;
		EventManager.Broadcast (GemUI.EVENT.UPDATE);
		UserData.Instance.Save ("Rebirth", true);

		is_rebirth = true;
		ClosePopup ();
	}

	void ClickGiveUp (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		ClosePopup ();
	}
}

using UnityEngine;

/// <summary>
/// End of a tower run: the floor reached and the gold and keys gained. Closing it leaves the run
/// (GameManager banks the rewards in its close handler).
/// </summary>
public class PopupTowerResult : PopupBase
{
	public GameObject btn_close;

	public UILabel lb_floor;
	public UILabel lb_gold;
	public UILabel lb_key;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		lb_floor.text = string.Format ("{0}F", (int)GameConfig.floor);
		lb_gold.text = Defines.ReplacePrice ((long)GameConfig.gold);
		lb_key.text = string.Format ("x{0}", (int)GameConfig.key);
	}

	void ClickClose (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}
}

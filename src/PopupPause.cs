using System;
using UnityEngine;

/// <summary>
/// Pause screen of the tower and raid scenes. Opening it reports a pause (the manager stops game
/// time); closing it resumes through ActionClose, and exit leaves the run.
/// </summary>
public class PopupPause : PopupBase
{
	public Action<bool> ActionPause;
	public Action ActionExit;

	public GameObject btn_resume;
	public GameObject btn_exit;

	void Start ()
	{
		UIEventListener.Get (btn_resume).onClick = ClickResume;
		UIEventListener.Get (btn_exit).onClick = ClickExit;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		if (ActionPause != null)
			ActionPause (true);
	}

	void ClickResume (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	/// <summary>
	/// The popup stays open over the fade; the scene change ends it.
	/// </summary>
	void ClickExit (GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);

		if (ActionExit != null)
			ActionExit ();
	}
}

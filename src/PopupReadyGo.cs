using System.Collections;
using UnityEngine;

/// <summary>
/// Countdown before the raid fight: 3, 2, 1, GO over three seconds, then it closes itself and its
/// close handler starts the battle.
/// </summary>
public class PopupReadyGo : PopupBase
{
	public UILabel lb_count;

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		StopAllCoroutines ();
		StartCoroutine (IE_Count ());
	}

	IEnumerator IE_Count ()
	{
		string[] counts = { "3", "2", "1", "GO" };

		for (int i = 0; i < counts.Length; i++)
		{
			lb_count.text = counts[i];
			yield return new WaitForSeconds (0.75f);
		}

		ClosePopup ();
	}
}

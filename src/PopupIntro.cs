/*
 * Shows the intro story as a queue of nine lines, one per click. OpenPopup fills the queue and
 * shows the first line. Each Next click removes the front entry, loads its image from Resources,
 * shows it on the left or right, and sets the text from localization. Once the queue is empty, the
 * next click closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupIntro : PopupBase
{
	public GameObject btn_next;
	public UILabel lb_text;
	public UI2DSprite img_left;
	public UI2DSprite img_right;

	public enum SenarioIndex
	{
		S_1_1 = 0,
		S_1_2 = 1,
		S_1_3 = 2,
		S_1_4 = 3,
		S_1_5 = 4,
		S_1_6 = 5,
		S_1_7 = 6,
		S_1_8 = 7,
		S_1_9 = 8,
	}

	public List<Senario> senario_list = new List<Senario> ();

	void Start()
	{
		UIEventListener.Get (btn_next).onClick = GoNext;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		SetSenario ();
		NextSenario ();
	}

	void GoNext(GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Button);
		NextSenario ();
	}

	void SetSenario()
	{
		UnitData data = UnitCenter.GetUnitStats (UnitCenter.GetHeroSlot (UnitCenter.TEAM_KIND.TOWER, 0));
		// Lines marked as left-side use the class name of the hero in tower slot 0 as their image
		// name.
		string person = data.class_kind.ToString();

		senario_list.Add (new Senario ((int)SenarioIndex.S_1_1, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_2, true, person));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_3, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_4, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_5, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_6, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_7, true, person));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_8, false, "Godness"));
		senario_list.Add (new Senario ((int)SenarioIndex.S_1_9, true, person));
	}

	void NextSenario()
	{
		// A click after the last line closes the popup instead of showing another line.
		if (senario_list.Count == 0)
		{
			EndSenario ();
			return;
		}

		Senario senario = senario_list[0];
		senario_list.RemoveAt (0);
		Sprite image = Resources.Load<Sprite> (string.Format ("Images/Senario/{0}", senario.image));

		if (senario.is_left)
			img_left.sprite2D = image;
		else
			img_right.sprite2D = image;

		img_left.MakePixelPerfect ();

		img_left.gameObject.SetActive (senario.is_left);
		img_right.gameObject.SetActive (!senario.is_left);
		// The localization key is the enum name of the line's index, e.g. index 1 gives "S_1_2".
		lb_text.text = KiwiDefines.GetLocalization (((SenarioIndex)senario.index).ToString ());
	}

	void EndSenario()
	{
		ClosePopup ();
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First run: the player picks one starting hero, one offered per class. The hero joins the
/// inventory and the first tower slot, which the intro reads.
/// </summary>
public class PopupSelectHero : PopupBase
{
	public GameObject[] btn_hero;
	public UnitUI[] unit_hero;

	List<int> hero_index = new List<int> ();

	void Start ()
	{
		for (int i = 0; i < btn_hero.Length; i++)
			UIEventListener.Get (btn_hero[i]).onClick = ClickHero;
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		// Locked so the back key cannot skip the choice; the intro needs a hero in the tower.
		isLock = true;
		SetHero ();
	}

	/// <summary>
	/// The first HeroTable row of each class, in CLASS_KIND order, as a one-star level-1 hero.
	/// </summary>
	void SetHero ()
	{
		hero_index.Clear ();
		foreach (UnitData.CLASS_KIND class_kind in Enum.GetValues (typeof (UnitData.CLASS_KIND)))
		{
			HeroTable table = CSVData.HeroList.Find (x => x.GetClassKind () == class_kind);
			if (table != null)
				hero_index.Add (table.Index);
		}

		for (int i = 0; i < btn_hero.Length; i++)
		{
			btn_hero[i].SetActive (i < hero_index.Count);
			unit_hero[i].gameObject.SetActive (i < hero_index.Count);
			if (i < hero_index.Count)
				unit_hero[i].SetUnit (UnitCenter.GetUnitStats (new UnitData (1, 1, hero_index[i])), true, true, true, true);
		}
	}

	void ClickHero (GameObject go)
	{
		int select = Array.IndexOf (btn_hero, go);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.SummonClick);

		UnitData unit = UnitCenter.MakeUnit (1, hero_index[select]);
		UnitCenter.AddInventory (unit);
		UnitCenter.SetHeroSlot (UnitCenter.TEAM_KIND.TOWER, 0, (int)unit.unique_no);
		UserData.Instance.Save ("SelectHero", true);

		// LobbyMenu_Main's ActionClose opens the name popup next.
		isLock = false;
		ClosePopup ();
	}
}

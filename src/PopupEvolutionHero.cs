/*
 * Confirms an evolution of two heroes, shows its chance and gold price, and performs the roll.
 * SetUnit finds the hero stat row matching the first unit's star and fills the labels and star
 * icons. That row is then used for both the gold check and the deduction. When the player can pay,
 * the popup closes and OpenEvolutionEffect spends the gold, rolls, replaces the two units on
 * success, saves, and hands the result to the evolution popup before opening it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PopupEvolutionHero : PopupBase
{
	public UnityEngine.GameObject btn_close;
	public UnityEngine.GameObject btn_evolution;
	public UnitUI unit_1;
	public UnitUI unit_2;
	public UILabel lb_chance;
	public UILabel lb_cost;
	private HeroStatTable herostat_table = null;
	public List<UnityEngine.GameObject> stars;

	public override void OpenPopup ()
	{
		base.OpenPopup ();
	}

	public void SetUnit(UnitData unit1, UnitData unit2)
	{
		herostat_table = CSVData.HeroStatList.Find (x => x.Star == unit1.star);
		lb_chance.text = string.Format("{0}%", herostat_table.Evolution_Chance);
		lb_cost.text = Defines.ReplacePrice((int)herostat_table.Evolution_Price);
		unit_1.SetUnit (unit1, true, true, true, true);
		unit_2.SetUnit (unit2, true, true, true, true);

		// Shows star+1 icons centered on zero, 25 apart. For star 2, icons 0–2 are active at x =
		// -25, 0 and 25. The loop indexes five entries, so stars needs at least five.
		for (int i = 0; i < 5; i++)
		{
			stars [i].SetActive (i < (int)unit1.star + 1);
			VectorUtil.localx (stars [i].transform, (-12.5f * (int)unit1.star) + 25 * i);
		}
	}

	void Start()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_evolution).onClick = ClickEvolution;
	}

	void ClickClose(UnityEngine.GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	void ClickEvolution(UnityEngine.GameObject go)
	{
		if (UserData.Instance.gold < herostat_table.Evolution_Price)
		{
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGold).YesFunction = OpenGoldStore;
		}
		else
		{
			ClosePopup ();
			OpenEvolutionEffect ();
		}
	}

	void OpenEvolutionEffect()
	{
		UserData.Instance.gold -= herostat_table.Evolution_Price;
		EventManager.Broadcast (GemUI.EVENT.UPDATE);

		// Range(0, 100) yields 0–99, so a chance of 30 succeeds when rand is 0–29. Gold is spent
		// whether the roll succeeds or not.
		int rand = UnityEngine.Random.Range (0, 100);
		int new_grade = 1;
		int new_index = 0;
		UnitData new_unit = null;

		if (rand < herostat_table.Evolution_Chance)
		{
			// The new grade comes from unit_1's star, and the new unit takes the index of one of
			// the two inputs at random.
			new_grade = unit_1.unit_data.star +1;
			if (UnityEngine.Random.Range (0, 2) == 0)
				new_index = unit_1.unit_data.index; // unit_1과 unit_2중 랜덤으로 결정
			else
				new_index = unit_2.unit_data.index; // unit_1과 unit_2중 랜덤으로 결정

			// 기존 2개의 유닛 제거
			UnitCenter.RemoveUnit (unit_1.unit_data.unique_no);
			UnitCenter.RemoveUnit (unit_2.unit_data.unique_no);

			new_unit = UnitCenter.MakeUnit (new_grade, new_index);
			UnitCenter.AddInventory(new_unit); // 인벤토리에 추가
		}

		UserData.Instance.Save("Evolution", true);

		// SetUnit runs before the open event so the result popup already knows the outcome. On
		// success, the two units it receives have already been removed from the inventory.
		PopupEvolution popup = (PopupEvolution)LobbyManager.Instance.GetPopup (LobbyManager.POPUP_LIST.Popup_Evolution);
		popup.SetUnit (unit_1.unit_data, unit_2.unit_data, new_unit);
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_Evolution);
	}
	void OpenGoldStore(object obj)
	{
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GoldShop);
	}
}

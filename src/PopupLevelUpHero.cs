/*
 * Levels up one hero for gold. SetUnit stores the unit, and UpdateUnit finds the stat row for its
 * star and class and shows the level, max level and next price. ClickLevelUp rejects max-level
 * heroes and offers the gold shop when gold is short. Otherwise it calls OnLevelUp, which plays
 * effects, spends the gold, raises the level, writes it back to the inventory, refreshes the view
 * and saves. ActionLevelUp fires after that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupLevelUpHero : PopupBase {

	public Action ActionLevelUp;
	public UnitUI unit_ui;
	public UnityEngine.GameObject btn_close;
	public UnityEngine.GameObject btn_levelup;
	public UnityEngine.GameObject go_levelup;
	public UnityEngine.GameObject go_levelmax;
	public UnityEngine.GameObject eff_levelup;
	public PoolManager pool_levelup;
	public UILabel lb_level;
	public UILabel lb_cost;
	private HeroStatTable herostat_table = null;
	private UnitData unit_data;
	/// <summary>
	/// Price of the next level, held in an obscured int from the anti-cheat library; UpdateUnit
	/// sets it.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt cost = 0;

	void Start ()
	{
		UIEventListener.Get (btn_close).onClick = ClickClose;
		UIEventListener.Get (btn_levelup).onClick = ClickLevelUp;
	}

	void ClickClose (UnityEngine.GameObject go)
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.PopupClose);
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		eff_levelup.SetActive (false);
		pool_levelup.DeActiveAll ();
	}

	void ClickLevelUp (UnityEngine.GameObject go)
	{
		if (unit_data.level >= herostat_table.LV_MAX)
		{
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Error);
			return;
		}
		if (cost <= UserData.Instance.gold)
		{
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.BlessUP);
			OnLevelUp ();

			if (ActionLevelUp != null)
				ActionLevelUp.Invoke ();
		}
		else
		{
			KiwiDefines.Popup (NoticePopup.TYPE.YesOrNo, KiwiDefines.CSV.Lobby_WantGold).YesFunction = OpenGoldStore;
		}
	}

	void OpenGoldStore(object obj)
	{
		EventManager.Broadcast (LobbyManager.EVENT.POPUP_OPEN, LobbyManager.POPUP_LIST.Popup_GoldShop);
	}

	void OnLevelUp ()
	{
		if (unit_data == null)
			return;

		eff_levelup.SetActive (false);
		// Turning the effect off and then on restarts it on every level-up.
		eff_levelup.SetActive (true);
		go_levelup.SetActive (true);
		// Each level-up takes its own pooled object, so quick repeated clicks can overlap.
		// FinishLevelUp returns only the objects whose animation has stopped.
		GameObject obj = pool_levelup.GetObject (true);
		Animation ani = obj.GetComponent<Animation> ();
		ActiveAnimation aa = ActiveAnimation.Play (ani, AnimationOrTween.Direction.Forward);
		EventDelegate.Add (aa.onFinished, FinishLevelUp);

		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.LevelUp);
		// The gold spent is the cost for the level before the increment; UpdateUnit then computes
		// the next price.
		UserData.Instance.gold -= cost;
		EventManager.Broadcast (GemUI.EVENT.UPDATE);
		unit_data.level++;
		UnitCenter.SetInventoryFromLevel (unit_data);

		UpdateUnit ();
		UserData.Instance.Save("empty", true);
	}

	void FinishLevelUp ()
	{
		List<GameObject> active_list = pool_levelup.GetActiveList ();
		List<GameObject> obj_list = active_list.FindAll (x => x.GetComponent<Animation> ().isPlaying == false);
		for (int i=0; i<obj_list.Count; i++)
			pool_levelup.DeActive (obj_list[i]);
	}

	public void SetUnit(UnitData unit)
	{
		unit_data = unit;
		UpdateUnit ();
	}

	public void UpdateUnit()
	{
		if (unit_data == null)
			return;

		unit_ui.SetUnit (unit_data, true, true, true, true);

		herostat_table = CSVData.HeroStatList.Find (x => x.Star == unit_data.star && x.GetClassKind() == unit_data.class_kind);

		lb_level.text = string.Format ("Lv. {0} / {1}", unit_data.level, herostat_table.LV_MAX);
		// Price scales with the current level: an LV_Price of 100 at level 3 costs 300.
		cost = herostat_table.LV_Price * unit_data.level;
		lb_cost.text = Defines.ReplacePrice((int)cost);

		// The two conditions are complementary, so exactly one of the max-level and level-up
		// markers is shown.
		go_levelmax.SetActive (unit_data.level >= herostat_table.LV_MAX);
		go_levelup.SetActive (unit_data.level < herostat_table.LV_MAX);
	}
}

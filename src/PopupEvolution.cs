/*
 * Plays the evolution result animation for two heroes, then shows success or failure. SetUnit must
 * run before OpenPopup, because it stores the resulting unit that CompleteMove reads later.
 * OpenPopup locks the popup, hides the OK button and both result markers, and darkens the
 * background. It then calls Play, which slides both unit slots from ±220 to the center over three
 * seconds. When the slides end, CompleteMove reveals the outcome, and the evolution effect's
 * Finish callback unlocks the popup and shows OK.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class PopupEvolution : PopupBase
{
	public bool is_success { get; set; }

	public Action ActionStart;
	public UI2DSprite background;
	public GameObject btn_ok;
	public GameObject go_success;
	public GameObject go_fail;
	public GameObject go_pos1;
	public GameObject go_pos2;
	public UnitUI unit_1;
	public UnitUI unit_2;

	UnitData new_unit = null; // 진화 성공하면 이 유닛을 join

	public EffectObject eff_unit1;
	public EffectObject eff_unit2;
	public EffectObject eff_evolution;

	void Start ()
	{
		UIEventListener.Get(btn_ok).onClick = ClickOK;
	}

	void ClickOK (GameObject go)
	{
		ClosePopup ();
	}

	public override void OpenPopup ()
	{
		base.OpenPopup ();
		// The lock and the global effect flag stay set until FinishEffect clears both.
		isLock = true;
		KiwiDefines.isEffect = true;
		btn_ok.SetActive (false);
		go_success.SetActive (false);
		go_fail.SetActive (false);

		if (ActionStart != null)
			ActionStart.Invoke();

		background.color = Color.white;
		TweenColor.Begin (background.gameObject, 0.5f, Color.black);
		eff_unit1.SetActive (true);
		eff_unit1.liveTime = 4f;
		eff_unit2.SetActive (true);
		eff_unit2.liveTime = 4f;

		Play();
	}

	/// <summary>
	/// A null new_unit means the evolution failed; both input units are shown in their slots either
	/// way.
	/// </summary>
	public void SetUnit(UnitData unit1, UnitData unit2, UnitData new_unit)
	{
		this.new_unit = new_unit;
		is_success = new_unit != null;

		go_pos1.gameObject.SetActive (true);
		go_pos2.gameObject.SetActive (true);
		unit_1.SetUnit (unit1, false, true, true, false);
		unit_2.SetUnit (unit2, false, true, true, false);
	}

	void Play ()
	{
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.Summon);
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.SummonElectric);
		// Completing any running tweens first stops a previous run's slide from overriding the
		// start positions that Initialize sets.
		go_pos1.transform.DOComplete();
		go_pos2.transform.DOComplete();

		Initialize ();
		go_pos1.transform.DOLocalMoveX (0f, 3f);
		// Only the second slide gets the callback, so CompleteMove fires once; both slides share
		// the three-second duration.
		go_pos2.transform.DOLocalMoveX (0f, 3f).OnComplete (CompleteMove);

		eff_evolution.SetActive (true);
		eff_evolution.Play ();
		eff_evolution.liveTime = 2.5f;
		eff_evolution.Finish = FinishEffect;
	}

	void FinishEffect(EffectObject obj)
	{
		btn_ok.SetActive (true);
		background.color = Color.black;
		TweenColor.Begin (background.gameObject, 0.5f, Color.white);
		isLock = false;
		KiwiDefines.isEffect = false;
	}

	void Initialize ()
	{
		eff_evolution.SetActive (false);
		VectorUtil.localx (go_pos1.transform, -220f);
		VectorUtil.localx (go_pos2.transform, 220f);
	}

	void CompleteMove ()
	{
		go_pos1.transform.DOComplete ();
		go_pos2.transform.DOComplete ();
		eff_evolution.StopEmit ();
		int rand = UnityEngine.Random.Range (0, 100);

		// On success the left slot is hidden and the right slot is redrawn as the new unit. On
		// failure both slots snap back out to ±220 in 0.1 seconds.
		if (new_unit != null)
		{
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.EvolutionSuccess);
			is_success = true;
			go_success.SetActive (true);
			go_pos1.gameObject.SetActive (false);
			unit_2.SetUnit (new_unit, true, true, true, true);
			unit_2.transform.DOPunchScale (VectorUtil.scale2D (1f), 0.2f, 10, 1f);

			Kiwi_Platform.Instance.UpdateAchievements (Kiwi_Platform.ACHIEVEMENT_KIND.achievement_heroes_evolution);
		}
		else
		{
			KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.EvolutionFail);
			is_success = false;
			go_fail.SetActive (true);
			go_pos1.transform.DOLocalMoveX (-220f, 0.1f).SetEase (Ease.InElastic);
			go_pos2.transform.DOLocalMoveX (220f, 0.1f).SetEase (Ease.InElastic);
		}
	}
}

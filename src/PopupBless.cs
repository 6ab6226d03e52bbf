/// <summary>
/// The blessing chosen when the tower's blessing meter fills (and after a rebirth): one StatUPItem
/// row per stat (HP, ATK, SPD, DEF) shows the team base, the blessing percent, the equipment bonus
/// and the final value. UP raises that stat's blessing by bless_point percent and closes the popup;
/// its close handler resumes the run.
/// </summary>
public class PopupBless : PopupBase
{
	public StatUPItem[] items;

	public UILabel lb_bless_point;

	public override void OpenPopup ()
	{
		base.OpenPopup ();

		lb_bless_point.text = string.Format ("+{0}%", (int)GameConfig.bless_point);

		UpdateItems ();
	}

	void UpdateItems ()
	{
		UnitData base_data = UnitCenter.GetHeroTeamTotal (UnitCenter.GetHeroTeamBase (UserData.Instance.team_tower));
		UnitData final_data = GameConfig.GetHeroTeamTotal ();

		items[0].SetValue (UnitData.STAT_KIND.HP, (long)base_data.hp, (int)GameConfig.bless_hp, (int)GameConfig.equip_hp, (long)final_data.hp);
		items[1].SetValue (UnitData.STAT_KIND.ATK, (long)base_data.attack, (int)GameConfig.bless_atk, (int)GameConfig.equip_atk, (long)final_data.attack);
		items[2].SetValue (UnitData.STAT_KIND.SPD, (long)base_data.speed, (int)GameConfig.bless_spd, (int)GameConfig.equip_spd, (long)final_data.speed);
		items[3].SetValue (UnitData.STAT_KIND.DEF, (long)base_data.defence, (int)GameConfig.bless_def, (int)GameConfig.equip_def, (long)final_data.defence);

		for (int i = 0; i < items.Length; i++)
		{
			items[i].ActionUP = ClickUP;
			items[i].SetButton (true);
		}
	}

	/// <summary>
	/// One blessing per opening: the popup closes right after the raise.
	/// </summary>
	void ClickUP (StatUPItem item)
	{
		switch (item.stat_kind)
		{
			case UnitData.STAT_KIND.HP: GameConfig.bless_hp += GameConfig.bless_point; break;
			case UnitData.STAT_KIND.ATK: GameConfig.bless_atk += GameConfig.bless_point; break;
			case UnitData.STAT_KIND.SPD: GameConfig.bless_spd += GameConfig.bless_point; break;
			case UnitData.STAT_KIND.DEF: GameConfig.bless_def += GameConfig.bless_point; break;
		}

		ClosePopup ();
	}
}

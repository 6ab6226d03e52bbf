using UnityEngine;
using System;

/// <summary>
/// One summon offer: its cost (in gems or gold) and how many heroes it gives. The summon button
/// hands the row back through ActionSummon.
/// </summary>
public class SummonListItem : MonoBehaviour
{
	public Action<SummonTable> ActionSummon;

	public GameObject btn_summon;
	public UILabel lb_cost;
	public UILabel lb_cost_kind;
	public UILabel lb_count;

	SummonTable summon_table;

	void Start ()
	{
		UIEventListener.Get( btn_summon ).onClick = ClickSummon;
	}

	void ClickSummon( GameObject go )
	{
		if ( summon_table == null ) return;

		if ( ActionSummon != null ) ActionSummon( summon_table );
	}

	public void SetItem( SummonTable table )
	{
		summon_table = table;

		if ( table == null ) return;

		lb_cost_kind.text = table.GetCostKind().ToString();
		lb_cost.text = Defines.ReplacePrice( ( int ) table.Cost );
		lb_count.text = string.Format( "x{0}", ( int ) table.Count );
	}
}

using UnityEngine;

/// <summary>
/// Shows a unit's four stats. A null unit shows question marks, as for a boss not yet met.
/// </summary>
public class StatsUI : MonoBehaviour
{
	public UILabel lb_hp;
	public UILabel lb_attack;
	public UILabel lb_speed;
	public UILabel lb_defence;

	public void SetUnit( UnitData data )
	{
		if ( data == null )
		{
			lb_hp.text = "?????";
			lb_attack.text = "?????";
			lb_speed.text = "?????";
			lb_defence.text = "?????";
			return;
		}

		lb_hp.text = Defines.ReplacePrice( ( long ) data.hp );
		lb_attack.text = Defines.ReplacePrice( ( long ) data.attack );
		lb_speed.text = Defines.ReplacePrice( ( long ) data.speed );
		lb_defence.text = Defines.ReplacePrice( ( long ) data.defence );
	}
}

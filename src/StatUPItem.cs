/*
 * One row of the stat panel: SetValue records which stat the row shows and fills the base, bless,
 * equipment and final labels. The up button plays a sound, then passes this row to ActionUP so the
 * owner knows which stat to raise.
 */
using UnityEngine;
using System;

public class StatUPItem : MonoBehaviour {

	public Action< StatUPItem > ActionUP;

	public UnitData.STAT_KIND stat_kind;

	public UILabel lb_stat;
	public UILabel lb_base;
	public UILabel lb_bless;
	public UILabel lb_equipments;
	public UILabel lb_final;

	public GameObject btn_up;

	void Start () 
	{
		UIEventListener.Get( btn_up ).onClick = ClickUP;
	}

	public void SetButton( bool is_active )
	{
		btn_up.SetActive( is_active );
	}

	void ClickUP( GameObject go )
	{
		KiwiDefines.PlaySFX( KiwiDefines.SFX_NAME.BlessUP );

		if ( ActionUP != null ) ActionUP( this );
	}

	public void SetValue( UnitData.STAT_KIND kind , long base_value , long bless , long equip , long final )
	{
		stat_kind = kind;
		lb_stat.text = string.Format( "{0}" , kind.ToString() );
		lb_base.text = Defines.ReplacePrice ( base_value );
		// Bless is shown as a percentage bonus, so 5 becomes "(+5%)".
		lb_bless.text = string.Format( "(+{0}%)" , bless );
		lb_equipments.text = Defines.ReplacePrice( equip );
		lb_final.text = Defines.ReplacePrice( final );
	}

}

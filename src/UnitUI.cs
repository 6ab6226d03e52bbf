using UnityEngine;

/// <summary>
/// Shows one unit: its picture, level, stars and class, and a mark while the hero is in a team.
/// The four flags of SetUnit choose which of level, stars, class and team mark are shown.
/// </summary>
public class UnitUI : MonoBehaviour
{
	public UI2DSprite spr_unit;
	public UILabel lb_level;
	public UILabel lb_star;
	public UILabel lb_class;
	public GameObject go_team;
	public GameObject go_select;

	public UnitData unit_data;

	public virtual void SetUnit( UnitData data )
	{
		SetUnit( data, true, true, true, true );
	}

	/// <summary>
	/// A null unit hides everything, so an empty slot shows nothing.
	/// </summary>
	public void SetUnit( UnitData data, bool is_level, bool is_star, bool is_class, bool is_team )
	{
		unit_data = data;

		spr_unit.gameObject.SetActive( data != null );
		lb_level.gameObject.SetActive( data != null && is_level );
		lb_star.gameObject.SetActive( data != null && is_star );
		lb_class.gameObject.SetActive( data != null && is_class );
		go_team.SetActive( data != null && is_team && IsTeam( data ) );
		// The select look is off after each rebind; SetSelectUI turns it on again.
		go_select.SetActive( false );

		if ( data == null ) return;

		lb_level.text = string.Format( "Lv.{0}", ( int ) data.level );
		lb_star.text = new string( '★', ( int ) data.star );

		SetImage( data );
	}

	public void SetSelectUI( bool is_select )
	{
		go_select.SetActive( is_select );
	}

	/// <summary>
	/// Only heroes sit in teams; the other kinds carry no unique_no of their own.
	/// </summary>
	bool IsTeam( UnitData data )
	{
		if ( data.kind != UnitData.KIND.HERO ) return false;

		int unique_no = ( int ) data.unique_no;

		return UserData.Instance.team_tower.Contains( unique_no ) || UserData.Instance.team_raid.Contains( unique_no );
	}

	/// <summary>
	/// Heroes and bosses take picture and class from their table row, since the UnitData of a team
	/// slot carries only index, level and star; monsters have no row and keep their own class.
	/// </summary>
	void SetImage( UnitData data )
	{
		Sprite spr = null;
		UnitData.CLASS_KIND class_kind = data.class_kind;
		int index = ( int ) data.index;

		switch ( data.kind )
		{
		case UnitData.KIND.HERO:
			HeroTable ht = CSVData.HeroList.Find( ( HeroTable ) => HeroTable.Index == index );
			spr = Resources.Load<Sprite>( string.Format( "Images/Hero/{0}", ht.Image ) );
			class_kind = ht.GetClassKind();
			break;
		case UnitData.KIND.MONSTER:
			spr = Resources.Load<Sprite>( string.Format( "Images/Monster/m_{0:D3}", index ) );
			break;
		case UnitData.KIND.BOSS:
			RaidTable rt = CSVData.RaidList.Find( ( RaidTable ) => RaidTable.Index == index );
			spr = Resources.Load<Sprite>( string.Format( "Images/Boss/{0}", rt.Image ) );
			class_kind = rt.GetClassKind();
			break;
		}

		lb_class.text = KiwiDefines.GetLocalization( "Lobby_Class_" + class_kind );

		spr_unit.sprite2D = spr;
		// A reused slot may still be tinted by a hit flash (RaidUnitUI), so the colour is reset.
		spr_unit.color = Color.white;
	}
}

using UnityEngine;

/// <summary>
/// Shows one equipment item's picture and grade; the grade label can be hidden.
/// </summary>
public class EquipUI : MonoBehaviour
{
	public UI2DSprite spr_item;
	public UILabel lb_grade;

	/// <summary>
	/// null hides the picture and the grade.
	/// </summary>
	public void SetItem( EquipData data )
	{
		spr_item.gameObject.SetActive( data != null );
		lb_grade.gameObject.SetActive( data != null );

		if ( data == null ) return;

		spr_item.sprite2D = Resources.Load<Sprite>( string.Format( "Images/Equipments/{0}", data.image ) );
		lb_grade.text = data.grade_kind.ToString();
	}

	public void SetGradeUI( bool is_show )
	{
		lb_grade.gameObject.SetActive( is_show );
	}
}

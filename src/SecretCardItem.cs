using UnityEngine;

/// <summary>
/// One card of the card book: an owned card shows its picture, a card not yet owned shows a dark
/// silhouette under a lock.
/// </summary>
public class SecretCardItem : MonoBehaviour
{
	public UI2DSprite spr_card;
	public UILabel lb_index;
	public GameObject go_lock;
	public GameObject go_new;

	public CardTable card_table;

	public void SetCard( CardTable table, bool is_have )
	{
		card_table = table;

		lb_index.text = string.Format( "{0}", ( int ) table.Index );

		spr_card.sprite2D = Resources.Load<Sprite>( string.Format( "Images/Card/{0}", table.Image ) );
		spr_card.color = is_have ? Color.white : Color.black;

		go_lock.SetActive( !is_have );
	}

	public void SetNewUI( bool is_new )
	{
		go_new.SetActive( is_new );
	}
}

/// <summary>
/// Record pairing a card index with its CardTable grade kind and image name.
/// </summary>
public class CardData
{
    public int index;
    public CardTable.GRADE_KIND kind;
    public string image;
}

/// <summary>
/// One line of the intro story: the SenarioIndex of its text, the side its picture stands on and
/// the picture's name under Images/Senario.
/// </summary>
public class Senario
{
    public int index;
    public bool is_left;
    public string image;

    public Senario(int index, bool is_left, string image)
    {
        this.index = index;
        this.is_left = is_left;
        this.image = image;
    }
}

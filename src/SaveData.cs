/// <summary>
/// The part of a saved UserData JSON that is read before deciding which save to keep: the
/// other fields of the JSON are ignored.
/// </summary>
public class SaveData
{
    public int save_version = 0;
}

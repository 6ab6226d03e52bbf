/// <summary>
/// Holds one statistic's id, key and integer score, set by fields or constructor.
/// </summary>
public class PlayFabPlayerStatistics
{
	public string id = string.Empty;
	public string key = string.Empty;
	public int score;
	public PlayFabPlayerStatistics()
	{
	}
	public PlayFabPlayerStatistics(string id, string key, int score)
	{
		this.id = id;
		this.key = key;
		this.score = score;
	}
}

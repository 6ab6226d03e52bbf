// Stands in for the PlayFab glue's user data request (a command and the user data key it reads).
public class PlayFabUserData
{
	public string cmd = string.Empty;
	public string key = string.Empty;
}

// Stands in for Stan's Assets' GameCenterManager (with GK_Player): the player of UM_GameServiceManager, seen as
// Game Center reports it.
public class GK_Player
{
}

public class GameCenterManager
{
	/// <summary>
	/// Null until UM_GameServiceManager has connected.
	/// </summary>
	public static GK_Player Player
	{
		get
		{
			if (UM_GameServiceManager.Instance.Player == null)
				return null;
			return new GK_Player();
		}
	}
}

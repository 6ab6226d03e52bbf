// Stands in for Stan's Assets' GameCenterManager (with GK_Player): the player of UM_GameServiceManager, seen as
// Game Center reports it.
public class GK_Player
{
	string mId;
	string mAlias;

	public GK_Player(string id, string alias)
	{
		mId = id;
		mAlias = alias;
	}

	public string Id { get { return mId; } }
	public string Alias { get { return mAlias; } }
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
			UM_PlayerTemplate um = UM_GameServiceManager.Instance.Player;
			if (um == null)
				return null;
			return new GK_Player(um.PlayerId, um.Name);
		}
	}
}
